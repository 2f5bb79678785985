/*
 * Wizard step that plots the responses of a list of candidate filters on one chart and lets the
 * user pick one of them. Assigning FilterList binds the list to the panel and, if a response was
 * saved in settings, selects the matching filter. Each selection change copies the chosen filter's
 * response, order and ripple into dependency properties and rebuilds the chart, and checking a
 * radio button rebuilds it with another plotted quantity. CreatePlots draws one curve per filter
 * against the first filter's frequencies and draws the selected response thicker. No chart appears
 * until a selection or radio change occurs.
 */
namespace FilterProDT.NewDesignWizard
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Linq;
    using FilterPro.Common;
    using FilterPro.Common.Enumerations;
    using FilterPro.Common.Mathematics;
    using FilterProDT.CustomControls;
    using FilterProDT.Utilities;

    /// <summary>
    /// Interaction logic for Step3FilterResponse.xaml
    /// </summary>
    public partial class Step3FilterResponse : UserControl
    {
        #region Fields

        /// <summary>
        /// These hold, as text, the selected filter's response and order and the first filter's
        /// passband ripple; filterResponse also picks the thick curve in CreatePlots.
        /// </summary>
        public static DependencyProperty filterResponseProperty = DependencyProperty.Register("filterResponse", typeof(string), typeof(Step3FilterResponse));
        public static DependencyProperty filterOrderProperty = DependencyProperty.Register("filterOrder", typeof(string), typeof(Step3FilterResponse));
        public static DependencyProperty passBandRippleProperty = DependencyProperty.Register("PassbandRipple", typeof(string), typeof(Step3FilterResponse));
        #endregion

        #region property

        public string filterResponse
        {
            get { return (string)GetValue(Step3FilterResponse.filterResponseProperty); }
            set { SetValue(Step3FilterResponse.filterResponseProperty, value); }
        }

        public string filterOrder
        {
            get { return (string)GetValue(Step3FilterResponse.filterOrderProperty); }
            set { SetValue(Step3FilterResponse.filterOrderProperty, value); }
        }

        public string PassbandRipple
        {
            get { return (string)GetValue(Step3FilterResponse.passBandRippleProperty); }
            set { SetValue(Step3FilterResponse.passBandRippleProperty, value); }
        }
        #endregion

        private IList<Filter> _filterList;
        public IList<Filter> FilterList
        {
            get { return this._filterList; }
            // Setting the list rebinds the panel and restores the saved selection; a null list
            // clears the binding but leaves any existing chart in place.
            set
            {
                this._filterList = value;
                // set data context to the filterList.
                this.filtersPanel.DataContext = this._filterList;

                // set curent reponse.
                if (this._filterList != null) this.SetFilterResponse();
            }
        }
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Step3FilterResponse" /> class.
        /// </summary>
        public Step3FilterResponse()
        {
            // NOTE: DO NOT REMOVE THIS TO FIX LANGUAGE ACCESSIBILITY ISSUES WITH UICULTURE.
            this.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
            this.InitializeComponent();

            DockPanel.SetDock(scrollViewer, Dock.Top);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Step3FilterResponse" /> class.
        /// </summary>
        /// <param name="filterList">
        /// The filter list.
        /// </param>
        public Step3FilterResponse(IList<Filter> filterList)
            : this()
        {
            // Goes through the property setter, so the saved selection is restored here as well.
            this.FilterList = filterList;
        }
        #endregion

        #region hepler methods

        /// <summary>
        /// Clear plot area.
        /// </summary>
        private void ClearPlotArea()
        {
            // Removes every child, so only the chart added by the next CreatePlots call remains.
            this.plotArea.Children.RemoveRange(0, this.plotArea.Children.Count);
        }

        /// <summary>
        /// Create gain-vv, gain-db, phase-deg, phase-rad, group delay plots.
        /// </summary>
        private void CreatePlots()
        {
            // The x axis comes from the first filter's transfer-function keys, so the list must
            // hold at least one filter, and every curve is plotted against those frequencies.
            var xAxisData = new AxisInfo { AxisTitle = "Frequency", AxisLegend = string.Empty };
            xAxisData.AxisDataPoints = new double[this._filterList[0].TransferFunction.Count];
            this._filterList[0].TransferFunction.Keys.CopyTo(xAxisData.AxisDataPoints, 0);

            var yAxesData = new List<AxisInfo>();

            foreach (var filter in _filterList)
            {
                var yAxisData = new AxisInfo();
                string legend = string.Empty;
                // The legend comes from the shared response-name table, falling back to the enum
                // name; a %ripple% token in it is then replaced with that filter's passband
                // ripple.
                if (!FilterPro.Common.CommonUtils.FilterResponseCollection.TryGetValue(filter.filterResponse, out legend))
                {
                    legend = filter.filterResponse.ToString();
                }

                legend = legend.Replace("%ripple%", filter.filterSpec.PassbandRipple.ToString());

                yAxisData.AxisLegend = legend;
                yAxisData.AxisDataPoints = new double[filter.TransferFunction.Count];
                yAxisData.PlotColor = ResponseColorFinder.GetColorByResponse(filter.filterResponse);

                // The filter whose response equals the selected filterResponse is drawn with
                // thickness 3 so it stands out from the others.
                if (filter.filterResponse.ToString() == this.filterResponse)
                {
                    yAxisData.PlotLineThickness = 3;
                }

                // The first checked radio button in this chain picks the plotted quantity and
                // supplies the axis title. If none is checked, the curve keeps its zero-filled
                // points and gets no title.
                if (rbGainDB.IsChecked == true)
                {
                    yAxisData.AxisTitle = rbGainDB.Content.ToString();

                    int index = 0;
                    foreach (KeyValuePair<double, Complex> pair in filter.TransferFunction)
                    {
                        yAxisData.AxisDataPoints[index] = DecibelsConverter.ConvertDecToDB(Complex.Abs(pair.Value));
                        index++;
                    }
                }
                else if (rbGainVV.IsChecked == true)
                {
                    yAxisData.AxisTitle = rbGainVV.Content.ToString();

                    int index = 0;
                    foreach (KeyValuePair<double, Complex> pair in filter.TransferFunction)
                    {
                        yAxisData.AxisDataPoints[index] = Complex.Abs(pair.Value);
                        index++;
                    }
                }
                else if (rbPhaseDEG.IsChecked == true)
                {
                    double phaseFix;
                    // Bandstop Sallen-Key filters are shifted by 180 degrees, and the radian
                    // branch below applies the same shift as π.
                    if (filter.filterType == FilterType.BandStop && filter.filterTopology == FilterTopology.SallenKey)
                    {
                        phaseFix = 180d;
                    }
                    else
                    {
                        phaseFix = 0d;
                    }

                    yAxisData.AxisTitle = rbPhaseDEG.Content.ToString();

                    int index = 0;
                    foreach (KeyValuePair<double, Complex> pair in filter.TransferFunction)
                    {
                        yAxisData.AxisDataPoints[index] = RadiansConverter.ConvertRadiansToDegrees(Complex.Arg(pair.Value)) + phaseFix;
                        index++;
                    }
                }
                else if (rbPhaseRAD.IsChecked == true)
                {
                    double phaseFix;
                    if (filter.filterType == FilterType.BandStop && filter.filterTopology == FilterTopology.SallenKey)
                    {
                        phaseFix = Math.PI;
                    }
                    else
                    {
                        phaseFix = 0d;
                    }

                    yAxisData.AxisTitle = rbPhaseRAD.Content.ToString();

                    int index = 0;
                    foreach (KeyValuePair<double, Complex> pair in filter.TransferFunction)
                    {
                        // For example, a point with argument -π/2 on a bandstop Sallen-Key filter
                        // is plotted as π/2, while any other filter keeps -π/2.
                        yAxisData.AxisDataPoints[index] = Complex.Arg(pair.Value) + phaseFix;
                        index++;
                    }
                }
                else if (rbGroupDelay.IsChecked == true)
                {
                    yAxisData.AxisTitle = rbGroupDelay.Content.ToString();

                    int index = 0;
                    // Group delay is read from its own real-valued table rather than from the
                    // transfer function.
                    foreach (KeyValuePair<double, double> pair in filter.GroupDelay)
                    {
                        yAxisData.AxisDataPoints[index] = pair.Value;
                        index++;
                    }
                }

                yAxesData.Add(yAxisData);
            }

            // The chart is built from the shared x axis and every curve, then drawn and added to
            // the cleared plot area.
            var chart = new D3LineChart(xAxisData, yAxesData, false, true);             
            chart.SetZoomOutConstraint(0, double.MinValue, 8, double.PositiveInfinity);
            chart.DrawPlots();
            this.plotArea.Children.Add(chart);
        }

        /// <summary>
        /// Restores the response saved in application settings by selecting the first listed filter
        /// whose response name equals it. That selection raises SelectionChanged, which draws the
        /// chart. Any exception here is swallowed, so a failed restore simply makes no selection
        /// change.
        /// </summary>
        private void SetFilterResponse()
        {
            try
            {
                string selectedResponse = FilterProDT.Properties.Settings.Default.SelectedFilterResponse;
                if (!string.IsNullOrEmpty(selectedResponse))
                {
                    // SourceCollection is null while the list box has no items source yet.
                    if (this.filtersListBox.Items.SourceCollection == null) return;
                    FilterPro.Common.Filter savedItem = (from Filter item in this.filtersListBox.Items.SourceCollection
                                        where object.Equals(item.filterResponse.ToString(), selectedResponse)
                                        select item).FirstOrDefault();
                    if (savedItem != null) this.filtersListBox.SelectedItem = savedItem;
                }
            }
            catch (Exception) { }
        }

        #endregion
        #region event handlers

        private void filtersListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected filter's response is what CreatePlots compares against to thicken that
            // curve; the plot is then rebuilt for the new selection.
            Filter selected = this.filtersListBox.SelectedItem as Filter;
            // A cleared selection leaves the properties and the chart as they are.
            if (selected == null) return;
            this.filterResponse = selected.filterResponse.ToString();
            this.filterOrder = selected.filterSpec.FilterOrder.ToString();
            // Ripple is taken from the first filter, and only when the list box's DataContext is a
            // List<Filter>; otherwise PassbandRipple keeps its old value.
            List<Filter> filterList = this.filtersListBox.DataContext as List<Filter>;
            if (filterList != null)
            {
                this.PassbandRipple = filterList[0].filterSpec.PassbandRipple.ToString();
            }

            this.ClearPlotArea();
            this.CreatePlots();
        }

        /// <summary>
        /// Any of the radio buttons rebuilds the chart for the newly chosen quantity; before a list
        /// is assigned there is nothing to plot.
        /// </summary>
        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this._filterList == null) return;
            this.ClearPlotArea();
            this.CreatePlots();
        }
        #endregion
    }
}
