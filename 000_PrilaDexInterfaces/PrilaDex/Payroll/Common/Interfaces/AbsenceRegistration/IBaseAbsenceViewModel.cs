using PrilaDex.Payroll.Common.Interfaces.Absence.Events;

namespace PrilaDex.Payroll.Common.Interfaces.AbsenceRegistration
{
    /// <summary>
    /// An absence screen hosted by the registration window: it loads its data in two steps
    /// (background, then main thread) and reports messages through MessageBoxService.
    /// </summary>
    public interface IBaseAbsenceViewModel
    {
        ShowMessageEvent MessageBoxService { get; set; }

        void LoadDataInTask();

        void LoadDataInMainThread();
    }
}
