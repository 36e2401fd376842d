using DevExpress.Mvvm;

namespace PrilaDex.Payroll.Common.Interfaces.Absence.Events
{
    /// <summary>
    /// Shows a message box for an absence view model; the window that hosts it subscribes.
    /// </summary>
    public delegate void ShowMessageEvent(string messageBoxText, string caption, MessageButton button, MessageIcon icon);
}
