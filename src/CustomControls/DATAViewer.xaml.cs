using System.Windows;
using System.Windows.Controls;
using System.Data;
using FilterPro.Common.Enumerations;
using FilterPro.Common;
using FilterProDT.ExcelExporter;
using FilterPro.Common.Mathematics;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for DATAViewer.xaml
    /// </summary>
    public partial class DATAViewer
    {
        #region Local Fields

        /// <summary>
        /// Stores datasource belongs to this control.
        /// </summary>
        private DataTable _data;

        /// <summary>
        /// Instance of filter whose data table we will create and display.
        /// </summary>
        private readonly Filter _filter;
        #endregion

        public DataTable Data
        {
            // Every read rebuilds the table from _filter and overwrites _data. The export writes
            // _data, so it holds the result of the last read.
            get { return _data = GetDataTable(); }
            set { this._data = value; }
        }
        /// <summary>
        /// called by DATAViewer only.
        /// </summary>
        public DATAViewer()
        {
            // The view language follows the current culture, so bound values use that culture's
            // formatting.
            InitializeComponent();
            //Thic mUI to show Korean, Japanese and Chinese Characters
            this.Language =
                System.Windows.Markup.XmlLanguage.GetLanguage(
                    System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        /// <summary>
        /// Constructor to initialize an instance of DATAViewer.xaml.
        /// </summary>
        public DATAViewer(Filter filter)
            :this()
        {
            this._filter = filter;
            // This Data read fills _data for the export. _filter must already be assigned, or the
            // table comes back empty.
            this.dataPanel.DataContext = Data;
            this.infoBar.ActiveFilter = filter;
        }
        #region Private Methods

        /// <summary>
        /// Populate the DataTable with the original data.
        /// </summary>
        private DataTable GetDataTable()
        {
            // With no filter, the result has no columns and no rows.
            DataTable table = new DataTable();

            // null check filter
            if (_filter != null)
            {
                table.Columns.Add("Frequency (Hz)", typeof(string));
                table.Columns.Add("Frequency (rad/sec)", typeof(string));
                table.Columns.Add("Gain (V/V)", typeof(string));
                table.Columns.Add("Gain (dB)", typeof(string));
                table.Columns.Add("Phase (Deg)", typeof(string));
                table.Columns.Add("Phase (Rad)", typeof(string));
                table.Columns.Add("Group Delay (uSec)", typeof(string));

                // The loop runs over a copy of TransferFunction, so changes to the original cannot
                // break the enumeration.
                foreach (System.Collections.Generic.KeyValuePair<double, Complex> point in new System.Collections.Generic.Dictionary<double, Complex>(this._filter.TransferFunction))
                {
                    // Phasor SK stages get 180 degrees added to both phase columns.
                    double addedphase;
                    // define Added Phase Adjustment which should be visible in datatable to users for Phasor
                    if (this._filter.filterType == FilterType.AllPass
                        && this._filter.filterTopology == FilterTopology.SallenKey)
                    {
                        // Adding 180 degree!
                        addedphase = 180;
                    }
                    else
                    {
                        addedphase = 0;
                    }

                    var ggd = 0.0;
                    // A frequency with no group delay entry is shown as 0.
                    this._filter.GroupDelay.TryGetValue(point.Key, out ggd);
                    // Every value is rounded to 3 places and stored in string columns. For
                    // example, 1000 Hz gives 6283.185 rad/s. In the radian column, 180 degrees
                    // adds pi, so an argument of 0.5 gives 3.642.
                    table.Rows.Add(new object[]
                    {
                        System.Math.Round(point.Key,3),
                        System.Math.Round(point.Key*2*System.Math.PI,3),
                        System.Math.Round(Complex.Abs(point.Value),3),
                        System.Math.Round(DecibelsConverter.ConvertDecToDB(Complex.Abs(point.Value)),3),
                        System.Math.Round(RadiansConverter.ConvertRadiansToDegrees(Complex.Arg(point.Value)) + addedphase, 3),
                        System.Math.Round(Complex.Arg(point.Value)+ addedphase * System.Math.PI / 180, 3),
                        System.Math.Round(ggd,3),
                    });
                }
            }


            return table;
        }
        #endregion

        #region Event Handlers

        private void btnExportToExcel_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            dlg.InitialDirectory = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal);
            //FilterPro usually uses .fpd file extension
            dlg.Filter = "FilterPro Design Data (Comma Separated Values-*.csv)|*.csv";
            // The dialog result is not used. A cancel is detected by the empty FileName below.
            dlg.ShowDialog();

            // store selected filename
            string selectedFileName = dlg.FileName;

            // if user do not select a valid file name return.
            if (selectedFileName == string.Empty || selectedFileName.Trim() == "")
            {
                return;
            }
            // The export writes the table from the last Data read, not a freshly rebuilt one.
            ExcelExporter.ExcelExporter.ExportToExcel(_data, selectedFileName);
        }
        #endregion
    }
}
