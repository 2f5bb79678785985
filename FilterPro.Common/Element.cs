using System;

namespace FilterPro.Common
{
    /// <summary>
    /// A part of a stage: "R1", "C2", ... Resistor and Capacitor are not to be subclassed further
    /// (the bill of materials compares GetType() with them).
    /// </summary>
    [Serializable]
    public class Element
    {
        public string ID { get; set; }

        public string PartNumber { get; set; }

        public string Description { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// A new element of the same type with the same values.
        /// </summary>
        public Element Clone()
        {
            return (Element)MemberwiseClone();
        }
    }

    [Serializable]
    public class Resistor : Element
    {
        /// <summary>
        /// Resistance in ohms.
        /// </summary>
        public double Resistance { get; set; }
    }

    [Serializable]
    public class Capacitor : Element
    {
        /// <summary>
        /// Capacitance in farads.
        /// </summary>
        public double Capacitance { get; set; }
    }
}
