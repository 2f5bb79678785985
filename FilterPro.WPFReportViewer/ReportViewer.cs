using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;

namespace FilterPro.WPFReportViewer
{
    /// <summary>
    /// Shows a generated design report in a DocumentViewer (zoom, print). The report is written
    /// to a temporary XPS file that the viewer keeps open until the next report or Dispose; the
    /// report itself belongs to the caller.
    /// </summary>
    public class ReportViewer : UserControl, IDisposable
    {
        private readonly DocumentViewer _documentViewer = new DocumentViewer();
        private global::FilterPro.DesignReport.DesignReport _designReport;
        private XpsDocument _xpsDocument;
        private string _xpsFile;

        public ReportViewer()
        {
            Content = _documentViewer;
        }

        public global::FilterPro.DesignReport.DesignReport DesignReport
        {
            get
            {
                return _designReport;
            }
            set
            {
                Release();
                _designReport = value;
                if (value != null)
                {
                    _xpsFile = Path.GetTempFileName();
                    value.SaveDesignReportAsXPS(_xpsFile);
                    _xpsDocument = new XpsDocument(_xpsFile, FileAccess.Read);
                    _documentViewer.Document = _xpsDocument.GetFixedDocumentSequence();
                }
            }
        }

        public void Dispose()
        {
            Release();
        }

        private void Release()
        {
            _documentViewer.Document = null;
            if (_xpsDocument != null)
            {
                _xpsDocument.Close();
                _xpsDocument = null;
            }
            if (_xpsFile != null)
            {
                File.Delete(_xpsFile);
                _xpsFile = null;
            }
        }
    }
}
