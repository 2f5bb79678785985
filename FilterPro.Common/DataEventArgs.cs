using System;

namespace FilterPro.Common
{
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }

    /// <summary>
    /// What a stage control hands on when the user edits a value: all texts as shown or typed.
    /// </summary>
    public class UIFilterDataChanged
    {
        public UIFilterDataChanged(string elementID, string elementValue, string filterStage, string passbandGain, string filterResponse, string filterTopology)
        {
            ElementID = elementID;
            ElementValue = elementValue;
            FilterStage = filterStage;
            PassbandGain = passbandGain;
            FilterResponse = filterResponse;
            FilterTopology = filterTopology;
        }

        /// <summary>
        /// Element ID, e.g. "R2" (a gain edit comes under "C1").
        /// </summary>
        public string ElementID { get; private set; }

        /// <summary>
        /// The new value as typed, in Formatter notation (read it with DeFormatter).
        /// </summary>
        public string ElementValue { get; private set; }

        /// <summary>
        /// Stage number text (1-based).
        /// </summary>
        public string FilterStage { get; private set; }

        /// <summary>
        /// Stage gain text (V/V).
        /// </summary>
        public string PassbandGain { get; private set; }

        public string FilterResponse { get; private set; }

        public string FilterTopology { get; private set; }
    }
}
