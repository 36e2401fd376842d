using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Services
{
    /// <summary>
    /// A view's service that prints PDF files, given by path.
    /// </summary>
    public interface IPrintPdfFilesService
    {
        void PrintFiles(List<string> files);
    }
}
