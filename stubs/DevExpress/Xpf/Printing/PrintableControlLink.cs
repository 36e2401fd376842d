// Stands in for DevExpress (DevExpress.Xpf.Printing.PrintableControlLink): exports a grid view's rows.
using System.IO;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing
{
    public class PrintableControlLink
    {
        private readonly DataViewBase _view;

        public PrintableControlLink(DataViewBase view, string documentName)
        {
            _view = view;
            DocumentName = documentName;
        }

        public string DocumentName { get; }

        public void ExportToXlsx(Stream stream, XlsxExportOptions options) => _view.ExportToXlsx(stream, options);
    }
}
