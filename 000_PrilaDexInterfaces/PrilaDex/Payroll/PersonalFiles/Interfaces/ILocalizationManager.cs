using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Places where paper documents are kept.
    /// </summary>
    public interface ILocalizationManager
    {
        bool IsConnectionActive();

        List<Localization> GetAllLocalizations();
    }
}
