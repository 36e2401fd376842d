/*
 * Base for absence registration form view models. It builds the buttons panel and passes the
 * panel's Close on to the close callback given by the host, recording that the close came from the
 * panel. It also provides overridable load, clear and external-change hooks that do nothing by
 * default. Derived forms supply the HR component and event ids and raise AbsenceChanged through
 * RaiseAbsenceChanged.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.Interfaces.Absence.Events;
using PrilaDex.Payroll.Common.Interfaces.AbsenceRegistration;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Enums;
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public abstract class BaseAbsenceViewModel : IBaseAbsenceViewModel
    {
        public abstract int HrCompId { get; }
        public abstract int[] EventIds { get; }

        public virtual SelectEmployeeViewmodel SelectEmpVM { get; set; }
        public virtual ButtonsPanelViewModel ButtonsPanel { get; set; }
        public virtual ShowMessageEvent MessageBoxService { get; set; }
        /// <summary>
        /// The absence type chosen on the form; null on forms without such a choice.
        /// </summary>
        public virtual DictionaryElement SelectedAbsenceType { get; set; }
        /// <summary>
        /// Raised with the name of the absence type the user picks, so the host can switch forms.
        /// </summary>
        public event EventHandler<string> AbsenceChanged;
        public virtual string Title => "";
        /// <summary>
        /// Gives 0 when no selector is set or nothing is selected, so callers compare against 0
        /// instead of checking for null.
        /// </summary>
        public int EmpId => SelectEmpVM?.EmployeeId ?? 0;
        public virtual bool IsSaved { get; }
        public bool IsClosedFromPanel => b_isClosedFromPanel;

        private bool b_isClosedFromPanel;
        private readonly EventHandler close;

        public BaseAbsenceViewModel(bool hasPermissionToExecuteEvents, EventHandler close)
        {
            // ViewModelSource creates the panel as a DevExpress POCO proxy with change
            // notification, and its Close is wired at once so every close request from the panel
            // reaches CloseFromButton.
            ButtonsPanel = ViewModelSource.Create(() => new ButtonsPanelViewModel(hasPermissionToExecuteEvents));
            ButtonsPanel.Close += CloseFromButton;
            this.close = close;
        }

        private void CloseFromButton()
        {
            // The flag is set before the callback runs so the host already sees IsClosedFromPanel
            // as true while handling the close; nothing resets it afterwards.
            b_isClosedFromPanel = true;
            close(this, EventArgs.Empty);
        }

        protected void RaiseAbsenceChanged(string absenceName)
        {
            AbsenceChanged?.Invoke(this, absenceName);
        }

        /// <summary>
        /// This and the hooks below are empty by default, so a derived form overrides only the
        /// steps it needs.
        /// </summary>
        public virtual void ClearData()
        {
        }

        public virtual void SetSelectedAbsence(string absenceName)
        {
        }

        public virtual void LoadDataInTask()
        {
        }

        public virtual void LoadDataInMainThread()
        {
        }

        public virtual void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
        }

        public virtual void UpdateOnExternalHrDataChange(SigOptCodes code, IHRValue hrValue, bool isExternal)
        {
        }
    }
}
