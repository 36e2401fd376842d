namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Config.ViewModels
{
    /// <summary>
    /// View model of the absence configuration control; the control holds it but reads nothing
    /// from it yet.
    /// </summary>
    public class AbsenceConfigViewModel
    {
    }
}
