/*
 * Builds a bill of materials for a filter design and shows and exports it. The constructor stores
 * the stage list and tolerance series, then reads BomData, which calls GetBomDataTable to turn
 * every element of every stage into one table row; that table becomes the list view's DataContext.
 * The export button asks for a file path and passes the cached table to ExportToExcel, which
 * renames one column on a copy before exporting.
 */
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using FilterProDT.ExcelExporter;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for BOMViewer.xaml
    /// </summary>
    public partial class BOMViewer : UserControl
    {
        /// <summary>
        /// Holds the table from the most recent BomData read; the export handler uses this field
        /// rather than rebuilding the table.
        /// </summary>
        private DataTable _bomData;

        public DataTable BomData
        {
            get
            {
                // Each read rebuilds the table from the current fields and overwrites the cache,
                // so a value assigned through the setter lasts only until the next read.
                return _bomData = GetBomDataTable();
            }
            set
            {
                _bomData = value;
            }
        }

        public BOMViewer()
        {
            InitializeComponent();
        }

        private List<FilterPro.Common.FilterStage> _filterStageList;
        private FilterPro.Common.Enumerations.StandardValuePrefferedValueSeries _resistorTolerance;
        private FilterPro.Common.Enumerations.StandardValuePrefferedValueSeries _capacitorTolerance;

        public BOMViewer(List<FilterPro.Common.FilterStage> filterStageList, FilterPro.Common.Enumerations.StandardValuePrefferedValueSeries resistorTolerance, FilterPro.Common.Enumerations.StandardValuePrefferedValueSeries capacitorTolerance, Filter activeFilter)
            : this()
        {
            _filterStageList = filterStageList;
            _resistorTolerance = resistorTolerance;
            _capacitorTolerance = capacitorTolerance;
            // Must come after the three field assignments, because the BomData getter reads them
            // to build the table.
            filterStageListView.DataContext = BomData;
            infoBar.ActiveFilter = activeFilter;
        }

        private DataTable GetBomDataTable()
        {
            DataTable dataTable = new DataTable();

            // With no stage list, the table is returned with no columns and no rows.
            if (_filterStageList != null)
            {
                dataTable.Columns.Add("Element ID", typeof(string));
                dataTable.Columns.Add("Quantity", typeof(int));
                dataTable.Columns.Add("Part Number", typeof(string));
                dataTable.Columns.Add("Value", typeof(string));
                dataTable.Columns.Add("Tolerance", typeof(string));
                dataTable.Columns.Add("Description", typeof(string));
                dataTable.Columns.Add("Manufacturer", typeof(string));

                for (int i = 0; i < _filterStageList.Count; i++)
                {
                    // Looks stages up by number instead of list position, so rows come out in
                    // stage order 1, 2, 3 and so on even if the list is unsorted.
                    FilterStage fStage = _filterStageList.Find(delegate(FilterStage fs) { return fs.FilterStageNumber == i + 1; });
                    foreach (Element element in fStage.ElementList)
                    {
                        string elementValue = string.Empty;
                        string tolerance = string.Empty;
                        string description = string.Empty;

                        // The exact-type checks skip subclasses; any other element keeps an empty
                        // value and tolerance.
                        if (element.GetType() == typeof(Resistor))
                        {
                            elementValue = FilterPro.Common.Mathematics.Formatter.FormatResistorValueUserFriendly(((Resistor)element).Resistance.ToString());
                            FilterPro.Common.CommonUtils.ElementToleranceCollection.TryGetValue(_resistorTolerance, out tolerance);
                        }
                        else if (element.GetType() == typeof(Capacitor))
                        {
                            elementValue = FilterPro.Common.Mathematics.Formatter.FormatCapacitorValueUserFriendly(((Capacitor) element).Capacitance.ToString());
                            FilterPro.Common.CommonUtils.ElementToleranceCollection.TryGetValue(_capacitorTolerance, out tolerance);
                        }
                        
                        // Strips the namespace prefix, so a missing description falls back to a
                        // bare type name such as "Resistor" from "FilterPro.Common.Resistor".
                        description = element.Description != null ? element.Description.Replace("FilterPro.Common.", "") : element.GetType().ToString().Replace("FilterPro.Common.", "");
                        
                        // The ID is tagged with its stage, e.g. "R1 (Stage 2)", so that the same
                        // ID in different stages stays distinct; quantity is always 1 per element.
                        dataTable.Rows.Add(new object[] {
                                element.ID + " (Stage " + fStage.FilterStageNumber + ")",
                                1,
                                element.PartNumber,
                                elementValue,
                                tolerance,
                                description,
                                element.Manufacturer
                        });
                    }
                }
            }
            return dataTable;
        }

        private void btnExcelExporter_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            sfd.Filter = "FilterPro Design Data (Comma Separated Values-*.csv)|*.csv";
            sfd.ShowDialog();

            string fileName = sfd.FileName;
            // Cancelling the dialog leaves FileName empty, so nothing is exported.
            if (fileName == string.Empty || fileName.Trim() == "")
            {
                return;
            }

            ExportToExcel(_bomData, fileName);
        }

        private void ExportToExcel(DataTable bomData, string fullFilePath)
        {
            // Renames the column on a copy so that the table bound to the list view keeps its
            // "Element ID" header.
            DataTable dt = bomData.Copy();
            dt.Columns["Element ID"].ColumnName = "Name";
            ExcelExporter.ExcelExporter.ExportToExcel(dt, fullFilePath);
        }
    }
}
