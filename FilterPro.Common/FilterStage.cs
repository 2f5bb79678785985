using System;
using System.Collections.Generic;
using FilterPro.Common.Enumerations;

namespace FilterPro.Common
{
    /// <summary>
    /// One stage of the cascade (the model; the stage controls of the program derive from another
    /// class of the same name).
    /// </summary>
    [Serializable]
    public class FilterStage
    {
        public FilterStage()
        {
            ElementList = new List<Element>();
        }

        /// <summary>
        /// 1-based position in the cascade.
        /// </summary>
        public int FilterStageNumber { get; set; }

        public List<Element> ElementList { get; set; }

        /// <summary>
        /// Gain in V/V; exactly 1 marks a unity-gain circuit.
        /// </summary>
        public double FilterStageGain { get; set; }

        /// <summary>
        /// Natural (or centre) frequency in Hz.
        /// </summary>
        public double FilterStageFrequency { get; set; }

        public double FilterStageQ { get; set; }

        /// <summary>
        /// Gain-bandwidth product the op-amp of this stage needs, in Hz.
        /// </summary>
        public double FilterStageGBW { get; set; }

        /// <summary>
        /// Bandwidth in Hz (band-pass and band-stop stages).
        /// </summary>
        public double FilterStageBandwidth { get; set; }

        public FilterTopology FilterStageTopology { get; set; }

        /// <summary>
        /// The element with this ID ("R1", "C2", ...), or null when the stage has none.
        /// </summary>
        public Element GetElementByID(string id)
        {
            return ElementList.Find(element => element.ID == id);
        }

        /// <summary>
        /// Deep copy: every element is copied too.
        /// </summary>
        public FilterStage Clone()
        {
            var copy = (FilterStage)MemberwiseClone();
            copy.ElementList = ElementList.ConvertAll(element => element.Clone());
            return copy;
        }
    }
}
