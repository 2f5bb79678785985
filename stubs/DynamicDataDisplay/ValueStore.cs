// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: ValueStore, a small named-value bag used
// as a data-follow marker's data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    public class ValueStore
    {
        private readonly List<string> _names = new List<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ValueStore(params string[] names)
        {
            foreach (string name in names)
            {
                this[name] = null;
            }
        }

        public object this[string name]
        {
            get
            {
                object value;
                return _values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                if (!_values.ContainsKey(name))
                {
                    _names.Add(name);
                }
                _values[name] = value;
            }
        }

        /// <summary>
        /// The values set, in the order of their names, one a line.
        /// </summary>
        public override string ToString()
        {
            return string.Join(Environment.NewLine, _names.Select(n => _values[n]).Where(v => v != null));
        }
    }
}
