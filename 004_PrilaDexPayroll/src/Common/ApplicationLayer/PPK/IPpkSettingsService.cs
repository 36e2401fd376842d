using System.Collections.Generic;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The saved choice of optional export data, one per exchange mode (file or API).
    /// </summary>
    public interface IPpkSettingsService
    {
        List<IOptionalDataItem> GetOptionalDataFromSettings(bool inApiMode);

        void SetOptionalDataToSettings(bool inApiMode, List<IOptionalDataItem> optionaDataItemsList);
    }
}
