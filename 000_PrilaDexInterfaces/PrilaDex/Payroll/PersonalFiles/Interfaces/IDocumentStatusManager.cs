using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Document states of the personal-files server.
    /// </summary>
    public interface IDocumentStatusManager
    {
        bool IsConnectionActive();

        List<DocumentStatus> GetAllDocumentStatus();
    }
}
