using System;
using System.Globalization;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;
using FilterPro.Presenter.Properties;

namespace FilterPro.Presenter.Design
{
    public partial class DesignPresenter
    {
        #region Stage Edits

        /// <summary>
        /// Takes an edit confirmed in a stage control of the schematic. The rule is the same for every
        /// stage kind:
        /// - a part edit: the edited part takes the new value, every other part stays, and the stage's
        ///   f0, Q, gain, bandwidth and GBW are worked out again from its parts;
        /// - a gain edit (it arrives as "C1" with C1's unchanged text and the new gain): the stage keeps
        ///   its f0, Q and C1, and its parts are solved again for the new gain. A gain of exactly 1
        ///   gives the unity circuit, any other gain the non-unity one, each with its own parts.
        /// The curves are then computed again and the main view gets an edited copy of the design. An
        /// event that changes nothing (Tab raises one on the next box) is ignored.
        /// </summary>
        public void RebuildFilterStageParameters(object sender, DataEventArgs<UIFilterDataChanged> e)
        {
            Filter filter = _mainView.ActiveFilter;
            int stageNumber;
            if (filter == null || !int.TryParse(e.Data.FilterStage, NumberStyles.Integer, CultureInfo.CurrentCulture, out stageNumber)
                || filter.GetFilterStageByNumber(stageNumber) == null)
            {
                return;
            }
            FilterStage stage = filter.GetFilterStageByNumber(stageNumber);

            double gain = stage.FilterStageGain;
            bool isGainEdit = e.Data.PassbandGain != null && e.Data.PassbandGain != gain.ToString(CultureInfo.CurrentCulture);
            if (isGainEdit)
            {
                gain = DeFormatter.ConvertFromUserFriendlyValue(e.Data.PassbandGain);
                isGainEdit = gain != stage.FilterStageGain;
            }

            Element element = stage.GetElementByID(e.Data.ElementID);
            double value = double.NaN;
            bool isPartEdit = element != null && e.Data.ElementValue != FormatElementValue(stage, element);
            if (isPartEdit)
            {
                value = DeFormatter.ConvertFromUserFriendlyValue(e.Data.ElementValue);
                isPartEdit = value != StageCircuit.Value(stage, element.ID);
            }

            if (!isGainEdit && !isPartEdit)
            {
                return;
            }
            if (!(gain > 0) || (isPartEdit && !(value > 0)))
            {
                _mainView.ShowMessage(Resources.INVALID_ELEMENT_VALUE, Resources.ERROR_OCCURRED, true);
                return;
            }

            Filter copy = (Filter)filter.Clone();
            FilterStage copyStage = copy.GetFilterStageByNumber(stageNumber);
            try
            {
                if (isPartEdit)
                {
                    SetElementValue(copyStage.GetElementByID(e.Data.ElementID), value);
                }
                if (isGainEdit)
                {
                    copyStage.FilterStageGain = gain;
                    StageSynthesis.Build(copy, copyStage, copyStage.FilterStageFrequency, copyStage.FilterStageQ, gain,
                        ((Capacitor)copyStage.GetElementByID("C1")).Capacitance);
                }
                else
                {
                    StageCircuit.Analyse(copy, copyStage);
                }
            }
            catch (ArgumentException ex)
            {
                _mainView.ShowMessage(ex.Message, Resources.ERROR_OCCURRED, true);
                return;
            }
            UpdateActiveFilter(copy);
        }

        /// <summary>
        /// Rounds every resistor of every stage to the named series (a StandardValuePrefferedValueSeries name).
        /// </summary>
        public void SetResistorTolerance(string series)
        {
            ApplyPreferredValueSeries(series, true);
        }

        /// <summary>
        /// Rounds every capacitor of every stage to the named series (a StandardValuePrefferedValueSeries name).
        /// </summary>
        public void SetCapacitorTolerance(string series)
        {
            ApplyPreferredValueSeries(series, false);
        }

        private void ApplyPreferredValueSeries(string seriesName, bool resistors)
        {
            var series = (StandardValuePrefferedValueSeries)Enum.Parse(typeof(StandardValuePrefferedValueSeries), seriesName);
            Filter copy = (Filter)_mainView.ActiveFilter.Clone();
            if (resistors)
            {
                copy.resistorTolerance = series;
            }
            else
            {
                copy.capacitorTolerance = series;
            }
            foreach (FilterStage stage in copy.filterStageList)
            {
                foreach (Element element in stage.ElementList)
                {
                    if ((element is Resistor) == resistors)
                    {
                        SetElementValue(element, RoundToSeries(StageCircuit.Value(stage, element.ID), series));
                    }
                }
                StageCircuit.Analyse(copy, stage);
            }
            UpdateActiveFilter(copy);
        }

        /// <summary>
        /// Computes the curves of an edited copy and hands it to the main view. Clone kept DiskLocation,
        /// Notes, name and tolerances; the copy differs from the saved design.
        /// </summary>
        private void UpdateActiveFilter(Filter copy)
        {
            DesignEngine.ComputeCurves(copy);
            copy.IsFilterSaved = false;
            _mainView.ActiveFilter = copy;
        }

        private static void SetElementValue(Element element, double value)
        {
            var resistor = element as Resistor;
            if (resistor != null)
            {
                resistor.Resistance = value;
            }
            else
            {
                ((Capacitor)element).Capacitance = value;
            }
        }

        /// <summary>
        /// The text SchematicViewer shows for the element.
        /// </summary>
        private static string FormatElementValue(FilterStage stage, Element element)
        {
            string value = StageCircuit.Value(stage, element.ID).ToString(CultureInfo.CurrentCulture);
            return element is Resistor ? Formatter.FormatResistorValueUserFriendly(value) : Formatter.FormatCapacitorValueUserFriendly(value);
        }

        #endregion Stage Edits

        #region Preferred Values (IEC 60063)

        // Significands of E24 and E192; E12 and E6 take every 2nd and 4th E24 value, E96 and E48 every
        // 2nd and 4th E192 value.
        private const string E24Values = "10 11 12 13 15 16 18 20 22 24 27 30 33 36 39 43 47 51 56 62 68 75 82 91";
        private const string E192Values =
            "100 101 102 104 105 106 107 109 110 111 113 114 115 117 118 120 121 123 124 126 127 129 130 132 " +
            "133 135 137 138 140 142 143 145 147 149 150 152 154 156 158 160 162 164 165 167 169 172 174 176 " +
            "178 180 182 184 187 189 191 193 196 198 200 203 205 208 210 213 215 218 221 223 226 229 232 234 " +
            "237 240 243 246 249 252 255 258 261 264 267 271 274 277 280 284 287 291 294 298 301 305 309 312 " +
            "316 320 324 328 332 336 340 344 348 352 357 361 365 370 374 379 383 388 392 397 402 407 412 417 " +
            "422 427 432 437 442 448 453 459 464 470 475 481 487 493 499 505 511 517 523 530 536 542 549 556 " +
            "562 569 576 583 590 597 604 612 619 626 634 642 649 657 665 673 681 690 698 706 715 723 732 741 " +
            "750 759 768 777 787 796 806 816 825 835 845 856 866 876 887 898 909 920 931 942 953 965 976 988";

        /// <summary>
        /// The value of the series nearest to value (smallest difference), looking at the values of its
        /// decade and the first value of the next one.
        /// </summary>
        internal static double RoundToSeries(double value, StandardValuePrefferedValueSeries series)
        {
            bool isE24Family = series <= StandardValuePrefferedValueSeries.E24;
            string[] significands = (isE24Family ? E24Values : E192Values).Split(' ');
            int step = series == StandardValuePrefferedValueSeries.E6 || series == StandardValuePrefferedValueSeries.E48 ? 4
                : series == StandardValuePrefferedValueSeries.E12 || series == StandardValuePrefferedValueSeries.E96 ? 2 : 1;
            int digits = significands[0].Length;

            // value = scaled * 10^exponent with scaled in [10^(digits-1), 10^digits).
            int exponent = (int)Math.Floor(Math.Log10(value)) - digits + 1;
            double scaled = Scale(value, -exponent);
            double nearest = Math.Pow(10, digits);
            for (int i = 0; i < significands.Length; i += step)
            {
                double candidate = double.Parse(significands[i], CultureInfo.InvariantCulture);
                if (Math.Abs(candidate - scaled) < Math.Abs(nearest - scaled))
                {
                    nearest = candidate;
                }
            }
            return Scale(nearest, exponent);
        }

        /// <summary>
        /// value * 10^exponent, dividing for negative exponents so that e.g. 47 and -10 give 4.7e-9 exactly.
        /// </summary>
        private static double Scale(double value, int exponent)
        {
            return exponent < 0 ? value / Math.Pow(10, -exponent) : value * Math.Pow(10, exponent);
        }

        #endregion Preferred Values (IEC 60063)
    }
}
