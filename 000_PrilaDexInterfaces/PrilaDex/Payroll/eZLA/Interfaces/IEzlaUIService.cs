using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// The windows of the sick-leave certificate import.
    /// </summary>
    public interface IEzlaUIService
    {
        bool SetOpenImportWindowLock();

        void ReleaseOpenImportWindowLock();

        bool ShowEzlaDataViewDialog(long eventId);

        bool? ShowEzlaPasswordDialog(List<IZusReportPassword> reportsNotExtracted);
    }
}
