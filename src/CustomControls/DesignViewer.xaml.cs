/*
 * Shows one filter design as a set of WPF panels: a group-delay chart, a combined gain/phase
 * chart, a schematic, a bill of materials, a data table, editable notes and a generated design
 * report. Assigning ActiveFilter rebuilds both charts and every child viewer except the schematic
 * viewer, which is created once and only receives the new filter. It then marks the report as out
 * of date. The report is built lazily, only when the report tab is selected while that flag is
 * set. Building it captures the charts to PNG files in the user's temp folder and reads them back
 * as bitmaps, which are disposed once the report has been generated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using FilterPro.WPFReportViewer;

using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;
using FilterPro.Common;
using FilterPro.DesignReport;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for DesignViewer.xaml
    /// </summary>
    public partial class DesignViewer : UserControl
    {
        #region << Delegates & Events >>
        public delegate void onDesignViewerTabChanged(object sender, EventArgs e);
        /// <summary>
        /// Raised after every selection change handled by designViewerTab_SelectionChanged,
        /// including when report generation failed; the sender passed is the newly selected item,
        /// not this control.
        /// </summary>
        public event onDesignViewerTabChanged DesignViewerTabChanged;
        #endregion << Delegates & Events >>

        #region << Private Class Members >>

        /// <summary>
        /// The most recently generated report; LoadDesignReport disposes it and replaces it on each
        /// run.
        /// </summary>
        private FilterPro.DesignReport.DesignReport _designReport;

        /// <summary>
        /// Both charts are replaced with new instances on every ActiveFilter assignment; the image
        /// getters use whichever instance is current, so ActiveFilter must have been set before
        /// they are called.
        /// </summary>
        private D3LineChart _groupDelayChart;
        private D3LineChart _gainPhaseChart;

        /// <summary>
        /// Created once in the constructor and kept for the control's lifetime; only its
        /// ActiveFilter is updated when the design changes.
        /// </summary>
        private readonly SchematicViewer schematicViewer;
        /// <summary>
        /// These three viewers are recreated for each new filter by LoadBOM, LoadDATA and
        /// LoadNotes, so references to older instances go stale.
        /// </summary>
        private BOMViewer bomViewer;
        private DATAViewer dataViewer;
        private FilterNotes filterNotes;
        
        private Filter _activeFilter;
        #endregion << Private Class Members >>

        #region << Properties >>
        public SchematicViewer SchematicViewer
        {
            get { return schematicViewer; }
        }

        /// <summary>
        /// The getter is private, so the control's state can only be pushed in from outside. The
        /// setter dereferences the value right away to read GroupDelay, so callers must pass a
        /// filter.
        /// </summary>
        public Filter ActiveFilter
        {
            private get { return _activeFilter; }
            set
            {
                _activeFilter = value;

                #region << Code for plotting Group Delay >>

                // Shared x axis built from the group-delay frequencies. The same object is also
                // passed to the gain/phase chart, so gain and phase points are plotted against
                // these frequencies.
                AxisInfo ai = new AxisInfo();
                ai.AxisTitle = "Frequency (Hz)";
                ai.AxisLegend = string.Empty;
                ai.AxisDataPoints = new double[_activeFilter.GroupDelay.Count];
                _activeFilter.GroupDelay.Keys.CopyTo(ai.AxisDataPoints, 0);

                IList<AxisInfo> axisInfoList = new List<AxisInfo>();

                AxisInfo gdAxisInfo = new AxisInfo();
                gdAxisInfo.AxisTitle = "Group Delay (uSec)";
                gdAxisInfo.AxisLegend = "Actual Group Delay (uSec)";
                gdAxisInfo.AxisDataPoints = new double[_activeFilter.GroupDelay.Count];
                gdAxisInfo.PlotColor = System.Windows.Media.Colors.Green;
                gdAxisInfo.PlotLineThickness = 2;
                _activeFilter.GroupDelay.Values.CopyTo(gdAxisInfo.AxisDataPoints, 0);

                axisInfoList.Add(gdAxisInfo);

                // Plot the reference group delay response if required
                Filter referenceFilter = FilterProDT.Properties.Settings.Default.SessionFilter;
                // Reference curves are drawn only when the user setting is on and a session filter
                // has been stored; the flag is reused for the gain/phase section below.
                bool showReferenceResponses = FilterProDT.Properties.Settings.Default.ShowReferenceCurves && referenceFilter != null;

                if (showReferenceResponses)
                {
                    AxisInfo refGDAxisInfo = new AxisInfo();
                    refGDAxisInfo.AxisLegend = "Original Group Delay (uSec)";
                    // The reference series is sized from the reference filter's own point count
                    // but plotted against the active filter's frequency axis.
                    refGDAxisInfo.AxisDataPoints = new double[referenceFilter.GroupDelay.Count];
                    refGDAxisInfo.PlotColor = System.Windows.Media.Colors.Black;
                    referenceFilter.GroupDelay.Values.CopyTo(refGDAxisInfo.AxisDataPoints, 0);

                    axisInfoList.Add(refGDAxisInfo);
                }

                _groupDelayChart = new D3LineChart(ai, axisInfoList, true,false);

                // The zoom-out range is padded by 15 above and below the active group-delay curve
                // only, so a reference curve is not considered. Example: values from 10 to 50 give
                // lower -5, upper 65 and height 70.
                double upperLimit = CommonUtils.GetMax(gdAxisInfo.AxisDataPoints) + 15;
                double lowerLimit = CommonUtils.GetMin(gdAxisInfo.AxisDataPoints) - 15;
                double height = upperLimit - lowerLimit;

                _groupDelayChart.SetZoomOutConstraint(0, lowerLimit, 8, height);
                _groupDelayChart.DrawPlots();
                // Clearing first keeps exactly one chart in the panel across repeated assignments.
                chartAreaGroupDelay.Children.Clear();
                chartAreaGroupDelay.Children.Add(_groupDelayChart);

                #endregion << Code for plotting Group Delay >>

                #region << Code for plotting Gain & Phase >>

                IList<AxisInfo> gainAxisInfoList = new List<AxisInfo>();

                AxisInfo gainAxisInfo = new AxisInfo();
                gainAxisInfo.AxisTitle = "Gain (dB)";
                gainAxisInfo.AxisLegend = "Actual Gain (dB)";
                gainAxisInfo.AxisDataPoints = new double[_activeFilter.TransferFunction.Count];
                gainAxisInfo.PlotColor = System.Windows.Media.Colors.Blue;
                gainAxisInfo.PlotLineThickness = 2;

                IList<AxisInfo> phaseAxisInfoList = new List<AxisInfo>();

                AxisInfo phaseAxisInfo = new AxisInfo();
                phaseAxisInfo.AxisTitle = "Phase (deg)";
                phaseAxisInfo.AxisLegend = "Actual Phase (deg)";
                phaseAxisInfo.AxisDataPoints = new double[_activeFilter.TransferFunction.Count];
                phaseAxisInfo.PlotColor = System.Windows.Media.Colors.Red;
                phaseAxisInfo.PlotLineThickness = 2;

                double phaseoffset;

                // Only a band-pass filter with MFB topology gets a 180 degree shift of its plotted
                // phase. The same offset is also added to the reference phase curve further down.
                if (_activeFilter.filterType == FilterType.BandPass && _activeFilter.filterTopology == FilterTopology.MFB)
                {
                    phaseoffset = 180;
                }
                else
                {
                    phaseoffset = 0;
                }

                // One index walks the transfer function in enumeration order and writes the gain
                // and phase arrays together, so both series stay point-aligned; both arrays were
                // sized from TransferFunction.Count.
                int idxSolutions = 0;
                foreach (KeyValuePair<double, Complex> solution in _activeFilter.TransferFunction)
                {
                    // Gain comes from the magnitude of each complex response value, converted to
                    // dB. Phase comes from its argument, converted from radians to degrees.
                    gainAxisInfo.AxisDataPoints[idxSolutions] = DecibelsConverter.ConvertDecToDB(Complex.Abs(solution.Value));
                    phaseAxisInfo.AxisDataPoints[idxSolutions] = RadiansConverter.ConvertRadiansToDegrees(Complex.Arg(solution.Value)) + phaseoffset;
                    idxSolutions++;
                }

                gainAxisInfoList.Add(gainAxisInfo);
                phaseAxisInfoList.Add(phaseAxisInfo);

                // Plot the reference gain phase response if required
                if (showReferenceResponses)
                {
                    AxisInfo refGainAxisInfo = new AxisInfo();
                    refGainAxisInfo.AxisLegend = "Original Gain (dB)";
                    refGainAxisInfo.AxisDataPoints = new double[referenceFilter.TransferFunction.Count];
                    refGainAxisInfo.PlotColor = System.Windows.Media.Colors.Black;                    

                    AxisInfo refPhaseAxisInfo = new AxisInfo();
                    refPhaseAxisInfo.AxisLegend = "Original Phase (deg)";
                    refPhaseAxisInfo.AxisDataPoints = new double[referenceFilter.TransferFunction.Count];
                    refPhaseAxisInfo.PlotColor = System.Windows.Media.Colors.DarkSlateGray;

                    // The index is reset because the reference arrays are filled from position
                    // zero using the reference filter's own enumeration order.
                    idxSolutions = 0; 
                    foreach (KeyValuePair<double, Complex> solution in referenceFilter.TransferFunction)
                    {
                        refGainAxisInfo.AxisDataPoints[idxSolutions] = DecibelsConverter.ConvertDecToDB(Complex.Abs(solution.Value));
                        refPhaseAxisInfo.AxisDataPoints[idxSolutions] = RadiansConverter.ConvertRadiansToDegrees(Complex.Arg(solution.Value)) + phaseoffset;
                        idxSolutions++;
                    }

                    gainAxisInfoList.Add(refGainAxisInfo);
                    phaseAxisInfoList.Add(refPhaseAxisInfo);
                }

                _gainPhaseChart = new D3LineChart(ai, gainAxisInfoList, phaseAxisInfoList, true,false);

                // Unlike the group-delay chart, the vertical constraint here is fixed at -200 with
                // height 600, which spans -200 to 400 whatever the data.
                _gainPhaseChart.SetZoomOutConstraint(0, -200, 8, 600);
                _gainPhaseChart.DrawPlots();
                _gainPhaseChart.UpdateLayout();
                chartAreaGainPhase.Children.Clear();
                chartAreaGainPhase.Children.Add(_gainPhaseChart);

                #endregion << Code for plotting Gain & Phase >>

                // The schematic viewer is reused rather than rebuilt, so it gets the new filter
                // directly.
                schematicViewer.ActiveFilter = value;

                LoadBOM();
                LoadDATA();
                LoadNotes();

                if (filterNotes != null)
                {
                    // The subscription is made on the FilterNotes instance that LoadNotes just
                    // created, so any edit to the current notes marks the report as needing
                    // regeneration.
                    filterNotes.FilterNotesChanged += new FilterNotes.OnFilterNotesChanged(filterNotes_FilterNotesChanged);
                }

                // A new design always invalidates the cached report; it is rebuilt on the next
                // visit to the report tab.
                RenderToImageFlag = true;
            }
        }
        #endregion << Properties >>

        #region << Control's Ctor>>
        /// <summary>
        /// InitializeComponent must run first so the XAML panels exist before the schematic viewer
        /// is docked into schematicViewerDockPanel.
        /// </summary>
        public DesignViewer()
        {
            InitializeComponent();


            schematicViewer = new SchematicViewer();
            schematicViewerDockPanel.Children.Clear();
            schematicViewerDockPanel.Children.Add(schematicViewer);
            schematicViewer.SetValue(DockPanel.DockProperty, Dock.Top);
        }
        #endregion << Control's Ctor>>

        #region << Utility functions >>

        /// <summary>
        /// Starts true so the first selection of the report tab builds the report. ActiveFilter and
        /// notes edits set it back to true, and a successful build clears it.
        /// </summary>
        private bool RenderToImageFlag = true;// this flag is used to determine if the design report needs to be regenerated

        #region << Event Handlers >>

        private void filterNotes_FilterNotesChanged()
        {
            RenderToImageFlag = true;

        }
        #endregion << Event Handlers >>
        #region << Generate image file into users temp >>

        /// <summary>
        /// The file names are fixed, so each capture overwrites the previous image in the temp
        /// folder named by the user-scope "temp" environment variable.
        /// </summary>
        string fullFilePathToGainPhaseChartImage = (Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User))
                                                  + "\\GainPhaseChart.png";
        string fullFilePathToGroupDelayChartImage = (Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User))
                                                  + "\\GroupDelay.png";
        /// <summary>
        /// The chart is first written to disk and then loaded back; a Bitmap built from a file
        /// keeps that file open until it is disposed, so callers own the result and must dispose
        /// it.
        /// </summary>
        public Bitmap GetGainPhaseChartImage()
        {
            _gainPhaseChart.CaptureChartImage(fullFilePathToGainPhaseChartImage);
            return new Bitmap(fullFilePathToGainPhaseChartImage);
        }

        public Bitmap GetGroupDelayImage()
        {
            _groupDelayChart.CaptureChartImage(fullFilePathToGroupDelayChartImage);
            return new Bitmap(fullFilePathToGroupDelayChartImage);
        }

        /// <summary>
        /// Returns whatever array the schematic viewer produces; LoadDesignReport disposes every
        /// element after the report is generated.
        /// </summary>
        public Bitmap[] GetSchematicImage()
        {
            return schematicViewer.GetSchematicImages();
        }

        /// <summary>
        /// Returns the table held by the BOM viewer created for the current filter; before any
        /// filter is set there is no viewer.
        /// </summary>
        public DataTable GetBOMData()
        {
            return bomViewer.BomData;
        }

        public DataTable GetDATAData()
        {
            return dataViewer.Data;
        }


        #endregion << Generate image file into users temp >>
        #endregion << Utility functions >>
        #region << UI Events >>
        /// <summary>
        /// Chains to the default constructor so the panels and schematic viewer exist before the
        /// ActiveFilter setter uses them.
        /// </summary>
        public DesignViewer(Filter filter)
            : this()
        {
            ActiveFilter = filter;

        }
        #endregion << UI Events >>


        //Loading of just the current Bom from the filter.
        private void LoadBOM()
        {
            // Builds a new BOM viewer from the filter's stage list and tolerances, replaces the
            // previous one in bomPanel and docks it to the top.
            bomViewer = new BOMViewer(_activeFilter.filterStageList, _activeFilter.resistorTolerance, _activeFilter.capacitorTolerance, _activeFilter);
            bomPanel.Children.Clear();
            bomPanel.Children.Add(bomViewer);
            bomViewer.SetValue(DockPanel.DockProperty, Dock.Top);
        }

        private void LoadDATA()
        {
            // Each call replaces the data panel content with a fresh viewer built from the current
            // filter; GetDATAData reads from it.
            dataViewer = new DATAViewer(_activeFilter);
            dataPanel.Children.Clear();
            dataPanel.Children.Add(dataViewer);
        }

        private void LoadNotes()
        {
            // A fresh notes control is created per filter; the ActiveFilter setter attaches its
            // change handler right after this call.
            filterNotes = new FilterNotes(_activeFilter);
            notesPanel.Children.Clear();
            notesPanel.Children.Add(filterNotes);
        }


        /// <summary>
        /// Rebuilds the whole report from the current filter and viewers, then hands it to
        /// designReportViewer.
        /// </summary>
        private void LoadDesignReport()
        {
            string designTitle;
            string designInformation;
            // The viewer is detached before the old report is disposed, so it never displays a
            // disposed report.
            designReportViewer.DesignReport = null;

            if (_designReport != null)
            {
                _designReport.Dispose();
            }

            _designReport = null;

            #region << Capture images designpages >>

            System.Drawing.Bitmap[] schematicImages = GetSchematicImage();

            #endregion << Capture images designpages >>

            designTitle = "FilterPro Design Report";

            // Rounds the gain to about three significant digits for display. Example: Gain 56.789
            // gives Log10(5.6789) of about 0.75, so exp is 1; 56.789 / 10 = 5.6789 rounds to 5.68,
            // and 5.68 * 10 = 56.8.
            double exp = Math.Round(Math.Log10(ActiveFilter.filterSpec.Gain / 10));
            double Difgain = Math.Round(ActiveFilter.filterSpec.Gain / (Math.Pow(10, exp)), 2) * Math.Pow(10, exp);

            // The first row holds name, part, order and stages, separated by tabs; the second row
            // starts with the gain in V/V and dB. A null filter name is shown as "untitled".
            designInformation = "<b>Design Name: </b>" + (_activeFilter.filterName ?? "untitled") + "\t" +
                "<b>Part: </b>" + "Ideal Opamp " + "\t" +
                "<b>Order: </b>" + ActiveFilter.filterSpec.NumberOfPoles + "\t" +
                "<b>Stages: </b>" + ActiveFilter.filterSpec.NumberOfStages +
                "\n" +
                "<b>Gain: </b> " + Difgain + " V/V ( " + DecibelsConverter.ConvertDecToDB(ActiveFilter.filterSpec.Gain.ToString()) + " dB) \t";

            #region << Construct Design Information String>>

            // The order of this array sets the order in which properties appear in the report;
            // each entry must match a case label in the switch below, or it is silently skipped.
            string[] properties = new string[]
            {
                "AllowablePassBandRipple" ,
                "PassbandFrequency",
                "CenterFrequency" ,
                "CornerFrequencyAttenuation",
                "StopbandAttenuation",
                "StopbandFrequency",                               
                "PassbandBandwidth",
                "StopbandBandwidth",                                
                "PhaseDelay",
                "PhaseShift"
            };

            //Display 3 properties per row. 
            int displayPropertyCount = 1;

            // The counter starts at 1 because the gain already fills the first slot of its row.
            // Each printed property increments it, and a newline is added when it reaches a
            // multiple of 3. So the gain row gets two more properties (count 2, then 3 triggers a
            // newline), and each later row gets three (4, 5, then 6 triggers a newline).
            foreach (string filterProperty in properties)
            {
                switch (filterProperty)
                {
                    case "AllowablePassBandRipple":
                        // A zero value is treated as not specified, so the property is omitted and
                        // takes no slot in the row count.
                        if (ActiveFilter.filterSpec.PassbandRipple != 0)
                        {
                            designInformation = designInformation + "<b>Allowable PassBand Ripple: </b> " + ActiveFilter.filterSpec.PassbandRipple.ToString() + " dB \t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "PassbandFrequency":
                        if (ActiveFilter.filterSpec.PassbandFrequency != 0)
                        {
                            designInformation = designInformation + "<b>Passband Frequency: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.PassbandFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "CenterFrequency":
                        if (ActiveFilter.filterSpec.CenterFrequency != 0)
                        {
                            designInformation = designInformation + "<b>Center Frequency: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.CenterFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t\t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "CornerFrequencyAttenuation":
                        if (ActiveFilter.filterSpec.CornerFrequencyAttenuation != 0)
                        {
                            // The shown value is calculated from the designed filter by
                            // CommonUtils, not copied from the spec; the spec field only decides
                            // whether the line appears.
                            designInformation = designInformation + "<b>Corner Frequency Attenuation: </b> " + CommonUtils.CalculateCornerFrequencyAttenuation(_activeFilter) + " dB \t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "StopbandAttenuation":
                        // When poles are forced, stopband attenuation, frequency and bandwidth are
                        // left out even if they hold values.
                        if ((ActiveFilter.filterSpec.StopbandAttenuation != 0) && (!ActiveFilter.filterSpec.ForcePoles))
                        {                            
                            designInformation = designInformation + "<b>Stopband Attenuation: </b> "  + ActiveFilter.filterSpec.StopbandAttenuation.ToString() + " dB \t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "StopbandFrequency":
                        if ((ActiveFilter.filterSpec.StopbandFrequency != 0) && (!ActiveFilter.filterSpec.ForcePoles))
                        {
                            designInformation = designInformation + "<b>Stopband Frequency: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.StopbandFrequency.ToString(), ElectricalUnitTypes.Frequency) + "\t\t";
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "PassbandBandwidth":
                        if (ActiveFilter.filterSpec.PassbandBandwidth != 0)
                        {
                            designInformation = designInformation + "<b>Passband Bandwidth: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.PassbandBandwidth.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "StopbandBandwidth":
                        if ((ActiveFilter.filterSpec.StopbandBandwidth != 0) && (!ActiveFilter.filterSpec.ForcePoles))
                        {
                            designInformation = designInformation + "<b>Stopband Bandwidth: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.StopbandBandwidth.ToString(), ElectricalUnitTypes.Frequency) + "\t";
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "PhaseDelay":
                        // Printed only for all-pass filters with a positive delay, and labelled
                        // "Time Delay" rather than phase delay.
                        if ((ActiveFilter.filterSpec.PhaseDelay > 0) && (ActiveFilter.filterType == FilterType.AllPass))
                        {
                            designInformation = designInformation + "<b>Time Delay: </b> " + Formatter.ConvertToUserFriendlyValue(ActiveFilter.filterSpec.PhaseDelay.ToString(), ElectricalUnitTypes.Time) + "\t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    case "PhaseShift":
                        // NaN is checked explicitly because NaN != 0 is true, so the zero test
                        // alone would let it through.
                        if ((ActiveFilter.filterSpec.PhaseShift != 0) && !Double.IsNaN(ActiveFilter.filterSpec.PhaseShift) && ActiveFilter.filterType == FilterType.AllPass)
                        {
                            // Both the phase shift and the same value plus 180 degrees are shown.
                            designInformation = designInformation + "<b>Phase Shift: </b> " + ActiveFilter.filterSpec.PhaseShift + " (or " + (ActiveFilter.filterSpec.PhaseShift + 180) + ") degrees\t" ;
                            displayPropertyCount++;
                            if (displayPropertyCount % 3 == 0)
                                designInformation = designInformation + "\n";
                        }
                        break;
                    default:
                        break;
                }
            }

            #endregion << Construct Design Information String>>

            #region << Create DesignReport >>
            _designReport = new FilterPro.DesignReport.DesignReport(designTitle, designInformation, "FilterPro");

            //Add schematic report page with images of all stages in the filter
            SchematicReportPage schematicReportPage = new SchematicReportPage(@"Schematic");
            // Schematic images go on the first report page, ahead of the charts, the BOM and the
            // notes.
            schematicReportPage.SchematicImages = schematicImages;
            _designReport.ReportPages.Add(schematicReportPage);

            //Add frequency and phase response
            System.Drawing.Bitmap freqPhasechartImage = GetGainPhaseChartImage();
            System.Drawing.Bitmap groupDelaychartImage = GetGroupDelayImage();
            TwoGraphsReportPage frequencyResponseReportPage = new TwoGraphsReportPage(@"Frequency and Phase Responses", freqPhasechartImage, groupDelaychartImage);
            _designReport.ReportPages.Add(frequencyResponseReportPage);

            //Add bill of material
            TabularReportPage bomReportPage = new TabularReportPage(@"Bill of Materials");
            bomReportPage.Orientation = TabularReportPage.TableOrientation.Portrait;
            // The BOM table comes from the viewer created by the most recent LoadBOM call.
            bomReportPage.ContentTable = GetBOMData();
            bomReportPage.Push_X = 20;
            _designReport.ReportPages.Add(bomReportPage);

            //Add notes
            ReportNotesPage notesReportPage = new ReportNotesPage(@"Design Notes");
            // Notes come from the filter object itself, not from the FilterNotes control.
            notesReportPage.NotesContent = ActiveFilter.Notes;
            _designReport.ReportPages.Add(notesReportPage);




            // The report is generated before the viewer receives it and before the source bitmaps
            // are disposed below.
            _designReport.GenerateReport();
            designReportViewer.DesignReport = _designReport;

            #endregion << Create DesignReport >>

            #region << CleanUp Resources >>

            // Disposing the bitmaps frees GDI+ memory and releases the temp image files, so the
            // next capture can overwrite them. This runs only after GenerateReport has used them.
            for (int i = 0; i < schematicImages.Length; i++)
            {
                schematicImages[i].Dispose();
            }

            freqPhasechartImage.Dispose();
            groupDelaychartImage.Dispose();

            #endregion << CleanUp Resources >>
        }

        
        private void designViewerTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The report is built only when the report tab is the selected item and the dirty
                // flag is set. Switching back to the tab with no changes reuses the existing
                // report.
                if (((TabItem)designViewerTab.SelectedItem == reportTab)//load the design report on first initialization and check if the report is marked dirty due to changes in properties
                    && RenderToImageFlag)
                {
                    LoadDesignReport();
                    // This line runs only if LoadDesignReport returns normally; after an exception
                    // the flag stays true, so the next visit to the tab tries again.
                    RenderToImageFlag = false;// set the flag to false until new changes come.
                }
            }

            catch (System.Exception ex)
            {
                // Errors are shown to the user instead of being thrown, so the tab change still
                // completes and the event below still fires.
                MessageBox.Show("Failed to load design report. " + ex.Message);
            }

            // The null check skips raising the event when nobody has subscribed.
            if (DesignViewerTabChanged != null)
                DesignViewerTabChanged(designViewerTab.SelectedItem, e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }

}
