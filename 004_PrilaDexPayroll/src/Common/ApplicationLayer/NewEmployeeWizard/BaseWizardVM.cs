/*
 * Shared base for the new-employee wizard pages: it enables saving, disables cancelling, holds
 * per-page state such as the period and visit flags, lets a page switch to itself through the
 * owning wizard, and puts the title on one line for the header.
 */
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public abstract class BaseWizardVM : WizardPageViewModel
    {
        public virtual bool IsPeriodNotClosed { get; set; } = true;

        public virtual string SaveAndExitButtonText { get; set; } = NewEmployeeResources.SaveAndCloseButtonText;

        protected BaseWizardVM(ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService: sageMessageBoxService, saveEnable: true)
        {
        }

        public override bool CanCancel => false;

        public DateTime MinValidWorkStartDate { get; set; }

        public FirstPosibleDateSource MinValidWorkStartDateSource { get; set; }

        public virtual bool IsForExistingEmployee { get; set; }

        public virtual string GoNextTooltip { get; set; }

        public virtual bool WasEverVisited { get; set; }

        public bool CanGoPage() => !IsCurrent;

        /// <summary>
        /// The owning wizard must be an AddEmployeeViewModel; with any other type the as-cast
        /// yields null and this call throws.
        /// </summary>
        public void GoPage() => (wizardViewModel as AddEmployeeViewModel).ValidateAndSwitchPage(this);

        internal virtual bool HasAnyErrorOnEnd() => false;

        protected override void Initialize()
        {
            base.Initialize();
            // Only the exact Environment.NewLine sequence is replaced, so a title "A" + NewLine +
            // "B" becomes "A B" in the header.
            string newTitle = Title.Replace(Environment.NewLine, " ");
            SetHeaderTitle(newTitle);
        }
    }
}
