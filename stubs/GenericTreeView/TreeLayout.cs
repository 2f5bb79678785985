// Stand-in for the GenericTreeView library's TreeLayout (Hardcodet.Wpf.GenericTreeView), written from how the
// program calls it: the keys of the expanded nodes and of the selected item, taken before a rebuild and
// restored after it.
using System.Collections.Generic;

namespace Hardcodet.Wpf.GenericTreeView
{
    public class TreeLayout
    {
        private readonly HashSet<string> _expandedKeys = new HashSet<string>();

        public ICollection<string> ExpandedKeys
        {
            get { return _expandedKeys; }
        }

        public string SelectedKey { get; set; }
    }
}
