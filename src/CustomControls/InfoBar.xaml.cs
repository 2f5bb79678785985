/*
 * Fills an information bar from a Filter's specification each time ActiveFilter is assigned. The
 * setter writes name, pole count and stage count into text elements. It then rebuilds two
 * paragraphs out of pairs of a bold label run and a normal value run. Gain always comes first,
 * followed by entries from a fixed list, each skipped when its value is zero or does not apply to
 * the filter. A counter starting at one for Gain keeps Gain and the next three shown entries in
 * paragraph2 and puts the rest in paragraph3. Frequencies and time are formatted through
 * Formatter, while ripple, attenuations and phase shift are appended as plain numbers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for InfoBar.xaml
    /// </summary>
    public partial class InfoBar : UserControl
    {
        public InfoBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set-only, and the value must not be null, since its fields are read without a check.
        /// Each assignment rebuilds the whole display.
        /// </summary>
        public Filter ActiveFilter
        {
            set
            {
                Filter alterFilter = value;

                //Name
                FilterName.Text = (alterFilter.filterName == null ? "Untitled" : alterFilter.filterName) + "\t";
                //Order
                FilterOrder.Text = alterFilter.filterSpec.NumberOfPoles + "\t";
                // Stage count is written without the trailing tab used for name and order.
                txtStages.Text = alterFilter.filterSpec.NumberOfStages.ToString();

                // Both paragraphs must be cleared first because every entry below is appended;
                // otherwise each assignment would stack onto the previous filter's entries.
                paragraph2.Inlines.Clear();
                paragraph3.Inlines.Clear();

                // Gain is added unconditionally, even when zero, unlike the entries in the loop.
                Run turnMe = new Run();
                turnMe.FontSize = 12;
                turnMe.FontWeight = System.Windows.FontWeights.Bold;
                turnMe.Text = "Gain: ";
                Run runMe = new Run();
                runMe.FontSize = 12;
                runMe.FontWeight = System.Windows.FontWeights.Normal;
                
                // power is log10 of Gain/10 rounded to the nearest integer, so Gain divided by
                // 10^power lands roughly between 3.16 and 31.6. For example, Gain 1.23456 gives
                // log10(0.123456) ≈ -0.91 and power -1.
                double power = Math.Round(Math.Log10(alterFilter.filterSpec.Gain / 10));
                // Rounding to three decimals in that scaled range and scaling back keeps four or
                // five significant digits. For example, 1.23456 / 0.1 = 12.3456 rounds to 12.346,
                // times 0.1 gives 1.2346, while Gain 12345 gives power 3 and stays 12345. A zero
                // gain makes power negative infinity and the result NaN.
                double roundedGain = Math.Round((alterFilter.filterSpec.Gain / Math.Pow(10, power)), 3) * Math.Pow(10, power);

                // The dB figure is computed from the unrounded gain, passed as a string to
                // DecibelsConverter, then rounded to three decimals.
                runMe.Text = roundedGain + " V/V ( " + Math.Round(DecibelsConverter.ConvertDecToDB(alterFilter.filterSpec.Gain.ToString()), 3) + " dB)\t";
                paragraph2.Inlines.Add(turnMe);
                paragraph2.Inlines.Add(runMe);

                // Counts entries already shown, starting at 1 for the Gain pair; it is incremented
                // only when an entry is actually added.
                int nextInline = 1;

                //properties
                string[] properties = new string[] { "AllowablePassBandRipple", "PassbandFrequency", "CenterFrequency",
                    "CornerFrequencyAttenuation", "StopbandAttenuation", "StopbandFrequency", 
                    "PassbandBandwidth", "StopbandBandwidth", "PhaseDelay", "PhaseShift" };

                // The array order is the display order, and each name is matched by string against
                // the cases below. A name without a case adds nothing.
                foreach (string s in properties)
                {
                    // New Runs are built on every pass because a Run already placed in one
                    // paragraph's inlines cannot be added to another.
                    turnMe = new Run();
                    turnMe.FontSize = 12;
                    turnMe.FontWeight = System.Windows.FontWeights.Bold;

                    runMe = new Run();
                    runMe.FontSize = 12;
                    runMe.FontWeight = System.Windows.FontWeights.Normal;

                    switch (s)
                    {
                        case "AllowablePassBandRipple":
                            // continue moves to the next property before nextInline is
                            // incremented, so a hidden entry takes no slot.
                            if (alterFilter.filterSpec.PassbandRipple == 0)
                                continue;
                            turnMe.Text = "Allowable PassBand Ripple: ";
                            runMe.Text = alterFilter.filterSpec.PassbandRipple + " dB \t";
                            nextInline++;
                            // With Gain counted as 1, entries numbered 2 to 4 give at most 1 and
                            // go to paragraph2, while a fifth gives 5/4 = 1.25 and goes to
                            // paragraph3. For example, ripple, passband frequency and stopband
                            // attenuation stay in paragraph2, and stopband frequency moves to
                            // paragraph3.
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "PassbandFrequency":                        
                            if (alterFilter.filterSpec.PassbandFrequency == 0)
                                continue;
                            turnMe.Text = "Passband Frequency: ";
                            // The frequency goes to Formatter as a string tagged with the
                            // Frequency unit type, which produces the shown text.
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.PassbandFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "CenterFrequency":
                            if (alterFilter.filterSpec.CenterFrequency == 0)
                                continue;
                            turnMe.Text = "Center Frequency: ";
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.CenterFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "CornerFrequencyAttenuation":
                            // The zero test uses the stored spec value, but the text shown is
                            // recomputed by CommonUtils.CalculateCornerFrequencyAttenuation from
                            // the whole filter.
                            if (alterFilter.filterSpec.CornerFrequencyAttenuation == 0)
                                continue;
                            turnMe.Text = "Corner Frequency Attenuation: ";
                            runMe.Text = CommonUtils.CalculateCornerFrequencyAttenuation(alterFilter) + " dB \t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "StopbandAttenuation":
                            // Besides a zero value, ForcePoles hides this entry, as it also hides
                            // stopband frequency and stopband bandwidth.
                            if (alterFilter.filterSpec.StopbandAttenuation == 0 || alterFilter.filterSpec.ForcePoles)
                                continue;
                            turnMe.Text = "Stopband Attenuation: ";
                            runMe.Text = alterFilter.filterSpec.StopbandAttenuation + " dB \t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "StopbandFrequency":                   
                            if (alterFilter.filterSpec.StopbandFrequency == 0 || alterFilter.filterSpec.ForcePoles)
                                continue;
                            turnMe.Text = "Stopband Frequency: ";
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.StopbandFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "PassbandBandwidth":
                            // Unlike the stopband entries, passband bandwidth stays visible when
                            // ForcePoles is set.
                            if (alterFilter.filterSpec.PassbandBandwidth == 0)
                                continue;
                            turnMe.Text = "Passband Bandwidth: ";
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.PassbandBandwidth.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "StopbandBandwidth":                            
                              if (alterFilter.filterSpec.StopbandBandwidth == 0 || alterFilter.filterSpec.ForcePoles)
                                   continue;
                            turnMe.Text = "Stopband Bandwidth: ";
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.StopbandBandwidth.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "PhaseDelay":
                            // Shown only for AllPass filters. Unlike the other
                            // specs, a negative delay is also hidden. The entry is labelled Time
                            // Delay.
                            if (alterFilter.filterSpec.PhaseDelay <= 0 || alterFilter.filterType != FilterType.AllPass)
                                continue;
                            turnMe.Text = "Time Delay: ";
                            // Formatted with the Time unit type rather than Frequency.
                            runMe.Text = Formatter.ConvertToUserFriendlyValue(alterFilter.filterSpec.PhaseDelay.ToString(), ElectricalUnitTypes.Time) + "\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;

                        case "PhaseShift":                            
                            // Hidden when zero, NaN, or when the filter is not AllPass. A NaN
                            // would otherwise pass the zero test and be printed.
                            if (alterFilter.filterSpec.PhaseShift == 0 || Double.IsNaN(alterFilter.filterSpec.PhaseShift) || alterFilter.filterType != FilterType.AllPass)
                                continue;
                            turnMe.Text = "Phase Shift: ";
                            // Prints the shift and the shift plus 180. For example, 30 shows as
                            // "30 (or 210) degrees", and -45 as "-45 (or 135) degrees".
                            runMe.Text = alterFilter.filterSpec.PhaseShift + " (or " + (alterFilter.filterSpec.PhaseShift + 180.0) + ") degrees\t";
                            nextInline++;
                            if (nextInline / 4d <= 1)
                            {
                                paragraph2.Inlines.Add(turnMe);
                                paragraph2.Inlines.Add(runMe);
                            }
                            else
                            {
                                paragraph3.Inlines.Add(turnMe);
                                paragraph3.Inlines.Add(runMe);
                            }
                            break;
                    }

                }
            }
        }
    }
}
