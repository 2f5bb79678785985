/*
 * Displays the schematic for the active filter design. Setting ActiveFilter clears the schematic
 * image control and adds one drawn stage control for each filter stage. The control class for each
 * stage is picked from the filter type, the topology and the stage gain, and its part values and
 * stage figures are filled in as display text. Each stage control's ElementChanged event is wired
 * to the design presenter, and two combo boxes send the chosen resistor and capacitor value series
 * to the presenter. A reset button, enabled after a series change, replaces the active filter with
 * a copy of the session filter kept in settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Drawing;
using FilterPro.Common;
using FilterPro.Common.Mathematics;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Design;
using FilterProDT.CustomControls.FilterControls;
using FilterProDT.CustomControls.FilterControls.AllPass;
using FilterProDT.CustomControls.FilterControls.Bandstop;
using FilterProDT.CustomControls.FilterControls.LowPass;
using FilterProDT.CustomControls.FilterControls.Highpass;
using FilterProDT.CustomControls.FilterControls.Bandpass;
using Capacitor = FilterPro.Common.Capacitor;
using Filter = FilterPro.Common.Filter;
using FilterType = FilterPro.Common.Enumerations.FilterType;
using Resistor = FilterPro.Common.Resistor;
using IOnePoleNonUnityGain = FilterPro.Common.IOnePoleNonUnityGain;
using IOnePoleUnityGain = FilterPro.Common.IOnePoleUnityGain;
using ITwoPoleSK = FilterPro.Common.ITwoPoleSK;
using ITwoPoleMFB = FilterPro.Common.ITwoPoleMFB;
using IResistorAdder = FilterPro.Common.IResistorAdder;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for SchematicViewer.xaml
    /// </summary>
    public partial class SchematicViewer :UserControl
    {
        #region Private Variables

        /// <summary>
        /// Holds the last value given to IsBtnResetEnabled; the property's getter reads the button
        /// itself, not this field.
        /// </summary>
        private bool               _isBtnResetEnabled;
        /// <summary>
        /// Fetched from the main window each time ActiveFilter is set, so it is null until the
        /// first set. The stage builders subscribe its RebuildFilterStageParameters method, and the
        /// combo handlers call its tolerance setters.
        /// </summary>
        private DesignPresenter    _designPresenter;

        #endregion Private Variables
        #region Public Properties
        /// <summary>
        /// Reports the button's real enabled state. It is set to true by either tolerance handler
        /// and to false at the end of a reset click.
        /// </summary>
        public bool IsBtnResetEnabled
        {
            get
            {
                return (btnReset.IsEnabled);
            }

            set
            {
                _isBtnResetEnabled      = value;
                btnReset.IsEnabled      = _isBtnResetEnabled;
            }
        }

        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// Both combo boxes list every value of StandardValuePrefferedValueSeries. The handler
        /// delegates are kept in fields so the ActiveFilter setter can remove and re-add the same
        /// instances. This constructor does not subscribe them itself.
        /// </summary>
        public SchematicViewer() : base()
        {
            InitializeComponent();
            cmbResistorTolerance.ItemsSource = Enum.GetValues(typeof(StandardValuePrefferedValueSeries));
            cmbCapacitorTolerance.ItemsSource = Enum.GetValues(typeof(StandardValuePrefferedValueSeries));
            cmbRessistorSelectionChangedEventHandler    = cmbResistorTolerance_SelectionChanged;
            cmbCapacitorSelectionChangedEventHandler    = cmbCapacitorTolerance_SelectionChanged;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Setting the filter stores it, fetches the presenter, passes the filter to the info bar,
        /// redraws, and then syncs the two combo boxes. DrawFilter has to come after the presenter
        /// fetch, because every stage builder subscribes a presenter method. A null filter fails in
        /// DrawFilter, which reads the stage list at once. The cast throws InvalidCastException if
        /// the application's main window is not a MainWindow.
        /// </summary>
        public Filter ActiveFilter
        {
            get { return _activeFilter; }
            set
            {
                _activeFilter = value;
                _designPresenter = ((MainWindow)Application.Current.MainWindow).Presenter;
                infoBar.ActiveFilter = value;

                DrawFilter();

                // The handlers are removed around the two SelectedValue writes, so that showing a
                // loaded design's series does not call the presenter, enable Reset or turn on
                // ShowReferenceCurves. On the first set nothing is subscribed yet, and removing a
                // delegate that is not in the invocation list does nothing.
                cmbResistorTolerance.SelectionChanged                   -= cmbRessistorSelectionChangedEventHandler;
                cmbCapacitorTolerance.SelectionChanged                  -= cmbCapacitorSelectionChangedEventHandler;

                cmbCapacitorTolerance.SelectedValue                     = _activeFilter.capacitorTolerance;
                cmbResistorTolerance.SelectedValue                      = _activeFilter.resistorTolerance;

                // Because each delegate was removed just above, setting the filter repeatedly
                // leaves these two delegates subscribed once each instead of stacking them.
                cmbResistorTolerance.SelectionChanged                   += cmbRessistorSelectionChangedEventHandler;
                cmbCapacitorTolerance.SelectionChanged                  += cmbCapacitorSelectionChangedEventHandler;
            }
        }

        /// <summary>
        /// Passes through to the image control, so the result reflects the stages added by the most
        /// recent DrawFilter.
        /// </summary>
        public Bitmap[] GetSchematicImages()
        {
            return schematicImageControl.GetSchematicImages();
        }

        #endregion Public Properties

        #region Private Functions

        /// <summary>
        /// Stage 1 is drawn as a one-pole section when the spec has an odd pole count, and every
        /// later stage up to the list count is drawn as a two-pole section chosen by topology.
        /// Example: with odd poles and three stages in the list, stage 1 goes to a one-pole builder
        /// and stages 2 and 3 go through the loop. With even poles, all three go through the loop.
        /// </summary>
        private void DrawFilter()
        {
            int stageNumber = 1;
            int numberOfStages = _activeFilter.filterStageList.Count;

            schematicImageControl.ClearFilters();
            // The shown name is the text after the last backslash, with ".fpd" removed. For
            // example, "designs\lp5.fpd" gives "lp5". With no backslash, LastIndexOf returns -1,
            // the start becomes 0 and the whole path is kept. Replace removes every ".fpd", not
            // only a trailing one.
            schematicImageControl.ActiveFilterFileName = ActiveFilter.DiskLocation.Substring(ActiveFilter.DiskLocation.LastIndexOf("\\") + 1).Replace(".fpd", "") ;
            if (_activeFilter.filterSpec.IsOddNumberedPoles)
            {
                // Both differential topologies take the differential one-pole control whatever the
                // gain. Otherwise a stage gain of exactly 1 picks the unity-gain control, and any
                // other gain picks the non-unity one.
                if (_activeFilter.filterTopology == FilterTopology.Differential || _activeFilter.filterTopology == FilterTopology.DifferentialMFB)
                    Build1PoleDifferentialStage(stageNumber, numberOfStages);
                else if (_activeFilter.GetFilterStageByNumber(stageNumber).FilterStageGain == 1)
                    Build1PoleUnityGainStage(stageNumber, numberOfStages);
                else
                    Build1PoleNonUnityGainStage(stageNumber, numberOfStages);
                stageNumber += 1;
            }

            // The loop starts at 2 when stage 1 was already drawn as one-pole, and at 1 otherwise.
            // The bound is inclusive, and an empty stage list with even poles draws nothing.
            while (stageNumber <= numberOfStages)
            {
                // Sallen-Key splits on stage gain, while MFB and DifferentialMFB share one builder
                // with a differential flag. Every other topology value, plain Differential
                // included, ends in NotImplementedException for a two-pole stage.
                switch (_activeFilter.filterTopology)
                {
                    case FilterTopology.SallenKey:
                        if (_activeFilter.GetFilterStageByNumber(stageNumber).FilterStageGain == 1)
                            Build2PoleSKUnityGainStage(stageNumber, numberOfStages); 
                        else 
                            Build2PoleSKNonUnityGainStage(stageNumber, numberOfStages);
                        break;
                    case FilterTopology.MFB:
                    case FilterTopology.DifferentialMFB:
                        Build2PoleMFBStage(stageNumber, numberOfStages, _activeFilter.filterTopology == FilterTopology.DifferentialMFB);
                        break;
                    default:
                        throw (new NotImplementedException());
                }
                stageNumber += 1;
            }
        }

        /// <summary>
        /// Only low-pass and high-pass have unity-gain one-pole controls. Every other filter type
        /// is handed to the non-unity builder, whose final branch draws AllPass_1Pole for any type
        /// that is neither low-pass nor high-pass.
        /// </summary>
        private void Build1PoleUnityGainStage(int stageNo, int maxStage)
        {
            IOnePoleUnityGain anOnePoleUnityGainStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                anOnePoleUnityGainStage = new Lowpass_1Pole_UnityGain();
                schematicImageControl.AddFilterStage(anOnePoleUnityGainStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                anOnePoleUnityGainStage = new Highpass_1Pole_UnityGain();
                schematicImageControl.AddFilterStage(anOnePoleUnityGainStage);
            }
            else
            {
                Build1PoleNonUnityGainStage(stageNo,maxStage);
                return;
            }

            // Controls are created anew on every draw, so this subscription attaches once to each
            // new control.
            anOnePoleUnityGainStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;

            // Each part is looked up on the stage by its ID, cast to Capacitor or Resistor, and
            // turned into text with the current culture before the Formatter turns it into a
            // display value. The Formatter therefore receives culture-dependent text, such as a
            // decimal comma in some locales.
            anOnePoleUnityGainStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anOnePoleUnityGainStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleUnityGainStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anOnePoleUnityGainStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            // Frequency and gain-bandwidth go through ConvertToUserFriendlyValue as frequencies,
            // while gain and Q are shown as plain culture-formatted numbers.
            anOnePoleUnityGainStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleUnityGainStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anOnePoleUnityGainStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleUnityGainStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anOnePoleUnityGainStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            // A one-pole section is only ever stage 1, so this builder always shows the input
            // terminal.
            anOnePoleUnityGainStage.isVinVisible = true;

            // The output terminal is shown only on the last stage. For example, a filter whose
            // list holds a single one-pole stage shows both Vin and Vout on it.
            if (stageNo == maxStage)
            {
                anOnePoleUnityGainStage.isVoutVisible = true;

            }
            else
            {
                anOnePoleUnityGainStage.isVoutVisible = false;
            }
        }

        /// <summary>
        /// Reads C1 and R1 to R3 for all three variants, AllPass_1Pole included. Unlike the
        /// unity-gain builder, it does not set isVinVisible.
        /// </summary>
        private void Build1PoleNonUnityGainStage(int stageNo, int maxStage)
        {
            IOnePoleNonUnityGain anOnePoleStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                anOnePoleStage = new Lowpass_1Pole_NonUnityGain();
                schematicImageControl.AddFilterStage(anOnePoleStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                anOnePoleStage = new Highpass_1Pole_NonUnityGain();
                schematicImageControl.AddFilterStage(anOnePoleStage);
            }
            else 
            {
                // Reached for all-pass and also for any other type, including band-pass and
                // band-stop when they arrive through the unity-gain builder.
                anOnePoleStage = new AllPass_1Pole();
                schematicImageControl.AddFilterStage(anOnePoleStage);
            }

            anOnePoleStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;
            
            anOnePoleStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anOnePoleStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleStage.R2 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R2")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anOnePoleStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            anOnePoleStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anOnePoleStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anOnePoleStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            // Only the last stage shows Vout, and the input terminal is left at the control's own
            // setting.
            if (stageNo == maxStage)
            {
                anOnePoleStage.isVoutVisible = true;
                
            }
            else
            {
                anOnePoleStage.isVoutVisible = false;
            }
        }

        /// <summary>
        /// Differential one-pole sections read only C1, R1 and R2. For types other than low-pass
        /// and high-pass, the same AllPass_1Pole control as in the single-ended case is used,
        /// without its R3.
        /// </summary>
        private void Build1PoleDifferentialStage(int stageNo, int maxStage)
        {
            IOnePoleNonUnityGain anOnePoleDifferentialStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                anOnePoleDifferentialStage = new Lowpass_Differential_1Pole();
                schematicImageControl.AddFilterStage(anOnePoleDifferentialStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                anOnePoleDifferentialStage = new Highpass_Differential_1Pole();
                schematicImageControl.AddFilterStage(anOnePoleDifferentialStage);
            }
            else 
            {
                anOnePoleDifferentialStage = new AllPass_1Pole();
                schematicImageControl.AddFilterStage(anOnePoleDifferentialStage);
            }

            // Part edits on the drawn control are reported back to the presenter to rebuild this
            // stage's parameters.
            anOnePoleDifferentialStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;
           
            anOnePoleDifferentialStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anOnePoleDifferentialStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleDifferentialStage.R2 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R2")).Resistance.ToString(CultureInfo.CurrentCulture));
            anOnePoleDifferentialStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anOnePoleDifferentialStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            anOnePoleDifferentialStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleDifferentialStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anOnePoleDifferentialStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anOnePoleDifferentialStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anOnePoleDifferentialStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            if (stageNo == maxStage)
            {
                anOnePoleDifferentialStage.isVoutVisible = true;

            }
            else
            {
                anOnePoleDifferentialStage.isVoutVisible = false;
            }
        }

        /// <summary>
        /// Each filter type first sets the part that differs between variants: R3 for low-pass and
        /// band-pass, C3 for high-pass, R3 plus the stage bandwidth for band-pass and band-stop,
        /// and R3 to R5 for all-pass. After that the shared block sets C1, C2, R1 and R2. On a
        /// band-stop filter, the last stage is followed by an extra summing control.
        /// </summary>
        private void Build2PoleMFBStage(int stageNo, int maxStage, bool isDifferential)
        {
            ITwoPoleMFB anMFBStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                if (isDifferential)
                {
                    anMFBStage = new Lowpass_2Pole_DifferentialMFB();
                }
                else
                {
                    anMFBStage = new Lowpass_2Pole_MFB();
                }
                anMFBStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
                schematicImageControl.AddFilterStage(anMFBStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                if (isDifferential)
                {
                    anMFBStage = new Highpass_2Pole_DifferentialMFB();
                }
                else
                {
                    anMFBStage = new Highpass_2Pole_MFB();
                }
                // High-pass MFB stages carry a third capacitor, not a third resistor.
                anMFBStage.C3 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C3")).Capacitance.ToString(CultureInfo.CurrentCulture));                
                schematicImageControl.AddFilterStage(anMFBStage);
            }
            else if (_activeFilter.filterType == FilterType.BandPass)
            {
                if (isDifferential)
                {
                    anMFBStage = new Bandpass_Differential_MFB();
                }
                else
                {
                    anMFBStage = new Bandpass_2Pole_MFB();
                }
                anMFBStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
                // Band-pass uses the stage's own FilterStageBandwidth, unlike the Sallen-Key
                // band-stop, which shows the spec-wide bandwidth.
                anMFBStage.PassbandBandwidth = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageBandwidth.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency); 
                schematicImageControl.AddFilterStage(anMFBStage);
            }
            else if (_activeFilter.filterType == FilterType.BandStop)
            {
                // Band-stop MFB stages are drawn with the single-ended band-pass control, and
                // isDifferential is not consulted here.
                anMFBStage = new Bandpass_2Pole_MFB();
                anMFBStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
                anMFBStage.PassbandBandwidth = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageBandwidth.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency); 
                schematicImageControl.AddFilterStage(anMFBStage);
            }
            else
            {
                // Covers all-pass and any other type not matched above, also without regard to
                // isDifferential.
                anMFBStage = new AllPass_2Pole();
                anMFBStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
                anMFBStage.R4 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R4")).Resistance.ToString(CultureInfo.CurrentCulture));
                anMFBStage.R5 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R5")).Resistance.ToString(CultureInfo.CurrentCulture));
                schematicImageControl.AddFilterStage(anMFBStage);
            }

            anMFBStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;

            anMFBStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));            
            anMFBStage.C2 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C2")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anMFBStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anMFBStage.R2 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R2")).Resistance.ToString(CultureInfo.CurrentCulture));
            anMFBStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anMFBStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            anMFBStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anMFBStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anMFBStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anMFBStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anMFBStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            // Only stage 1 shows Vin. When stage 1 was drawn as a one-pole section, the loop
            // starts at 2, so no two-pole stage shows it.
            if (stageNo == 1)
                anMFBStage.isVinVisible = true;
            else
                anMFBStage.isVinVisible = false;

            if (stageNo == maxStage)
            {
                anMFBStage.isVoutVisible = true;
            }
            else
            {
                anMFBStage.isVoutVisible = false;
            }

            // For band-stop, an adder or subtractor control is appended after the last MFB stage,
            // with parts R4 to R6 read from that last stage. The choice goes by the parity of the
            // stage count: 3 stages gives 3 % 2 == 1 and the odd-order adder, while 2 stages gives
            // 0 and the even-order subtractor with its extra R7.
            if (_activeFilter.filterType == FilterType.BandStop && stageNo == maxStage)
            {
                IResistorAdder aResistorAdder;

                if (maxStage % 2 == 1) // Odd order, 3rd, 5th, order filter
                {
                    aResistorAdder = new Bandstop_OddOrder_MFB_Adder();
                }
                else // Even order 2nd 4th, 6th, etc
                {
                    aResistorAdder = new Bandstop_EvenOrder_MFB_Subtractor();
                    aResistorAdder.R7 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R7")).Resistance.ToString(CultureInfo.CurrentCulture));
                }

                aResistorAdder.R4 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R4")).Resistance.ToString(CultureInfo.CurrentCulture));
                aResistorAdder.R5 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R5")).Resistance.ToString(CultureInfo.CurrentCulture));
                aResistorAdder.R6 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R6")).Resistance.ToString(CultureInfo.CurrentCulture));
                // The output is drawn on the appended control, so the Vout just set on the last
                // MFB stage is hidden again.
                anMFBStage.isVoutVisible = false;
                aResistorAdder.isVinVisible = true;
                aResistorAdder.isVoutVisible = true;
                schematicImageControl.AddFilterStage(aResistorAdder);
            }
        }

        /// <summary>
        /// Only low-pass and high-pass have unity-gain Sallen-Key controls. Band-pass and band-stop
        /// go to the non-unity builder, where band-stop again picks by gain. All-pass and any other
        /// type go to the single-ended MFB builder and are drawn as AllPass_2Pole.
        /// </summary>
        private void Build2PoleSKUnityGainStage(int stageNo, int maxStage)
        {
            ITwoPoleSK anSKStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                anSKStage = new Lowpass_2Pole_SK_UnityGain();
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                anSKStage = new Highpass_2Pole_SK_UnityGain();
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else if (_activeFilter.filterType == FilterType.BandPass)
            {
                Build2PoleSKNonUnityGainStage(stageNo,maxStage);
                return;
            }
            else if (_activeFilter.filterType == FilterType.BandStop)
            {
                Build2PoleSKNonUnityGainStage(stageNo,maxStage);
                return;
            }
            else
            {
                Build2PoleMFBStage(stageNo,maxStage,false);
                return;
            }

            anSKStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;

            // Unity-gain Sallen-Key stages read only C1, C2, R1 and R2.
            anSKStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anSKStage.C2 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C2")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R2 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R2")).Resistance.ToString(CultureInfo.CurrentCulture));
            anSKStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anSKStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            anSKStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anSKStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anSKStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anSKStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anSKStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            // Same terminal rules as the MFB builder: Vin only on stage 1 and Vout only on the
            // last stage.
            if (stageNo == 1)
                anSKStage.isVinVisible = true;
            else
                anSKStage.isVinVisible = false;
               
            if (stageNo == maxStage)
            {
                anSKStage.isVoutVisible = true;
            }
            else
            {
                anSKStage.isVoutVisible = false;
            }
        }

        /// <summary>
        /// Low-pass and high-pass need nothing beyond the shared block. Band-pass adds R5 and the
        /// stage bandwidth, and band-stop adds R3 to R5, C3 and the spec bandwidth. Other types
        /// fall through to the single-ended MFB builder. The shared block reads C1, C2 and R1 to R4
        /// for every variant that stays here.
        /// </summary>
        private void Build2PoleSKNonUnityGainStage(int stageNo, int maxStage)
        {
            ITwoPoleSK anSKStage = null;

            if (_activeFilter.filterType == FilterType.LowPass)
            {
                anSKStage = new Lowpass_2Pole_SK_NonUnityGain();
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else if (_activeFilter.filterType == FilterType.HighPass)
            {
                anSKStage = new Highpass_2Pole_SK_NonUnityGain();
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else if (_activeFilter.filterType == FilterType.BandPass) 
            {
                anSKStage = new Bandpass_2Pole_SK_NonUnityGain();
                anSKStage.R5 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R5")).Resistance.ToString(CultureInfo.CurrentCulture));
                anSKStage.PassbandBandwidth = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageBandwidth.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency); 
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else if (_activeFilter.filterType == FilterType.BandStop)
            {
                // Reached from both Sallen-Key builders, so the unity-gain or non-unity band-stop
                // control is chosen here by an exact stage gain of 1.
                if (_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain == 1)
                {
                    anSKStage = new Bandstop_2Pole_SK_UnityGain();
                }
                else
                {
                    anSKStage = new Bandstop_2Pole_SK_NonUnityGain();
                }
                // Shows the filter spec's PassbandBandwidth, the same for every stage, and not the
                // per-stage FilterStageBandwidth that band-pass uses.
                anSKStage.PassbandBandwidth = Formatter.ConvertToUserFriendlyValue(_activeFilter.filterSpec.PassbandBandwidth.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency); 
                anSKStage.R5 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R5")).Resistance.ToString(CultureInfo.CurrentCulture));
                anSKStage.C3 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C3")).Capacitance.ToString(CultureInfo.CurrentCulture));
                // R3 and R4 are looked up here and again in the shared block below with the same
                // IDs, so the second assignment writes the same text.
                anSKStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));                
                anSKStage.R4 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R4")).Resistance.ToString(CultureInfo.CurrentCulture));                
                schematicImageControl.AddFilterStage(anSKStage);
            }
            else
            {
                Build2PoleMFBStage(stageNo,maxStage,false);
                return;
            }
            // Subscribed only after a control was created. The forwarding branch returned earlier,
            // so anSKStage is never null here.
            anSKStage.ElementChanged += _designPresenter.RebuildFilterStageParameters;

            anSKStage.C1 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C1")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anSKStage.C2 = Formatter.FormatCapacitorValueUserFriendly(((Capacitor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("C2")).Capacitance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R1 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R1")).Resistance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R2 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R2")).Resistance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R3 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R3")).Resistance.ToString(CultureInfo.CurrentCulture));
            anSKStage.R4 = Formatter.FormatResistorValueUserFriendly(((Resistor)_activeFilter.GetFilterStageByNumber(stageNo).GetElementByID("R4")).Resistance.ToString(CultureInfo.CurrentCulture));                
            anSKStage.FilterStage = stageNo.ToString(CultureInfo.CurrentCulture);
            anSKStage.PassbandGain = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageGain.ToString(CultureInfo.CurrentCulture);
            anSKStage.NaturalFrequency = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageFrequency.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anSKStage.Q = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageQ.ToString(CultureInfo.CurrentCulture);
            anSKStage.GainBandwidthProduct = Formatter.ConvertToUserFriendlyValue(_activeFilter.GetFilterStageByNumber(stageNo).FilterStageGBW.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Frequency);
            anSKStage.FilterResponse = _activeFilter.filterResponse.ToString();
            anSKStage.FilterTopology = _activeFilter.GetFilterStageByNumber(stageNo).FilterStageTopology.ToString();

            // Vin only on stage 1 and Vout only on the last stage, as in the other two-pole
            // builders.
            if (stageNo == 1)
                anSKStage.isVinVisible = true;
            else
                anSKStage.isVinVisible = false;

            if (stageNo == maxStage)
            {
                anSKStage.isVoutVisible = true;
            }
            else
            {
                anSKStage.isVoutVisible = false;
            }
        }

        #endregion Private Functions

        #region Event Handlers

        /// <summary>
        /// Does nothing until a filter has been set. The setter that assigns _activeFilter also
        /// fetched _designPresenter, so the presenter has been looked up whenever this check
        /// passes. A change enables Reset, turns on the ShowReferenceCurves setting, and sends the
        /// series name as text to the presenter.
        /// </summary>
        private void cmbResistorTolerance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_activeFilter != null)
            {
                IsBtnResetEnabled = true;
                FilterProDT.Properties.Settings.Default.ShowReferenceCurves = true;
                // The combo's items are the enum values themselves, so SelectedValue unboxes
                // straight to the series type.
                var newSeries = (StandardValuePrefferedValueSeries)cmbResistorTolerance.SelectedValue;
                _designPresenter.SetResistorTolerance(newSeries.ToString());
            }
        }

        /// <summary>
        /// Mirrors the resistor handler, but sends the chosen series to the presenter's capacitor
        /// tolerance setter.
        /// </summary>
        private void cmbCapacitorTolerance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_activeFilter != null)
            {
                IsBtnResetEnabled = true;
                FilterProDT.Properties.Settings.Default.ShowReferenceCurves = true;
                var newSeries = (StandardValuePrefferedValueSeries)cmbCapacitorTolerance.SelectedValue;
                _designPresenter.SetCapacitorTolerance(newSeries.ToString());
            }
        }

        /// <summary>
        /// When a session filter is stored in settings, a clone of it becomes the main view's
        /// active filter and reference curves are switched off. The clone is used so the stored
        /// session filter is not changed by later edits through the view.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            if (FilterProDT.Properties.Settings.Default.SessionFilter != null)
            {
                FilterProDT.Properties.Settings.Default.ShowReferenceCurves = false;
                var sessionFilter = FilterProDT.Properties.Settings.Default.SessionFilter.Clone() as Filter;
                // The reset design keeps the open design's file.
                sessionFilter.DiskLocation = _activeFilter.DiskLocation;
                _designPresenter.MainView.ActiveFilter = sessionFilter;
            }

            // Reset is disabled whether or not a session filter existed.
            IsBtnResetEnabled = false;
        }
        #endregion Event Handlers

        #region Private Variables

        /// <summary>
        /// Backing field for ActiveFilter, null until the first set, which the tolerance handlers
        /// test before acting.
        /// </summary>
        private Filter _activeFilter; 
        /// <summary>
        /// Delegates created once in the constructor and reused by the ActiveFilter setter to
        /// detach and reattach the combo handlers.
        /// </summary>
        private System.Windows.Controls.SelectionChangedEventHandler cmbRessistorSelectionChangedEventHandler;
        private System.Windows.Controls.SelectionChangedEventHandler cmbCapacitorSelectionChangedEventHandler;

        #endregion Private Variables

	}
}
