using System;
using System.Collections.Generic;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;

namespace FilterPro.Common
{
    /// <summary>
    /// A designed filter: its spec, its stages with their parts, and its curves.
    /// </summary>
    [Serializable]
    public class Filter : ICloneable
    {
        private string _diskLocation = string.Empty;
        private IDictionary<double, Complex> _transferFunction = new SortedDictionary<double, Complex>();
        private IDictionary<double, double> _groupDelay = new SortedDictionary<double, double>();

        public Filter()
        {
            filterSpec = new FilterSpec();
            filterStageList = new List<FilterStage>();
        }

        /// <summary>
        /// Full path of the design file; "" (never null) while the design has none.
        /// </summary>
        public string DiskLocation
        {
            get { return _diskLocation; }
            set { _diskLocation = value ?? string.Empty; }
        }

        public bool IsFilterSaved { get; set; }

        public string filterName { get; set; }

        public string Notes { get; set; }

        public FilterSpec filterSpec { get; set; }

        public FilterType filterType { get; set; }

        public FilterResponse filterResponse { get; set; }

        public FilterTopology filterTopology { get; set; }

        /// <summary>
        /// Stages numbered 1..Count in order.
        /// </summary>
        public List<FilterStage> filterStageList { get; set; }

        public StandardValuePrefferedValueSeries resistorTolerance { get; set; }

        public StandardValuePrefferedValueSeries capacitorTolerance { get; set; }

        /// <summary>
        /// Frequency in Hz to the complex gain of the whole cascade, keys ascending. A dictionary that
        /// is assigned is copied into a sorted one.
        /// </summary>
        public IDictionary<double, Complex> TransferFunction
        {
            get { return _transferFunction; }
            set { _transferFunction = value as SortedDictionary<double, Complex> ?? new SortedDictionary<double, Complex>(value ?? new Dictionary<double, Complex>()); }
        }

        /// <summary>
        /// Group delay in µs on the same keys as TransferFunction, ascending.
        /// </summary>
        public IDictionary<double, double> GroupDelay
        {
            get { return _groupDelay; }
            set { _groupDelay = value as SortedDictionary<double, double> ?? new SortedDictionary<double, double>(value ?? new Dictionary<double, double>()); }
        }

        /// <summary>
        /// The stage whose FilterStageNumber is stageNumber (1-based), or null when there is none.
        /// </summary>
        public FilterStage GetFilterStageByNumber(int stageNumber)
        {
            return filterStageList.Find(stage => stage.FilterStageNumber == stageNumber);
        }

        /// <summary>
        /// Deep copy: spec, stages, elements and curves are new objects; every field is kept,
        /// DiskLocation and IsFilterSaved included.
        /// </summary>
        public object Clone()
        {
            var copy = (Filter)MemberwiseClone();
            copy.filterSpec = filterSpec == null ? null : filterSpec.Clone();
            copy.filterStageList = filterStageList == null ? null : filterStageList.ConvertAll(stage => stage.Clone());
            copy._transferFunction = new SortedDictionary<double, Complex>(_transferFunction);
            copy._groupDelay = new SortedDictionary<double, double>(_groupDelay);
            return copy;
        }
    }
}
