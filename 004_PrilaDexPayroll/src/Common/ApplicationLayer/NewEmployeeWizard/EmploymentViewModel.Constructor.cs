/*
 * Builds the employment step of the wizard: stores the services and lock callbacks, creates the
 * payment component list and working time view models, sets the per-property validators, then the
 * cross validators.
 */
using System;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using P = PrilaDex.Payroll.Common.ApplicationLayer.Properties.NewEmployeeResources;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public partial class EmploymentViewModel
    {
        public EmploymentViewModel(
            IEmployeeTemplates empTemplates,
            IHireEvents hireEvents,
            ISageMessageBoxService sageMessageBoxService,
            INewEmployeeWizardUIService wizardUIService,
            EmpEventHandler setLock,
            EmpEventHandler unlock)
            : base(sageMessageBoxService)
        {
            this.empTemplates = empTemplates;
            this.hireEvents = hireEvents;
            this.wizardUIService = wizardUIService;
            this.SetLock = setLock;
            this.Unlock = unlock;

            // The list gets a factory, so each added component is a new POCO view model bound to
            // the templates and this view model.
            this.PaymentComponents = ViewModelSource.Create(() => new PaymentComponents(
                () => ViewModelSource.Create(() => new PaymentComponent(this.empTemplates, this))));
            this.WorkingTime = ViewModelSource.Create(() => new WorkingTimeViewModel());

            // Each validator's predicate returns true for a bad value, which is shown with its
            // message.
            this.selectedContractTypeValidators = new[]
            {
                new VmPropertyValidator<DictionaryElement>(x => x == null, P.Summary_NoContractType)
            };

            this.paymentValueValidators = new[]
            {
                new VmPropertyValidator<double>(x => x <= 0, P.Emp_EnterValue)
            };

            // The daily norm is "h:mm" of more than 0 and at most 24 hours.
            this.dailyNormValidators = new[]
            {
                new VmPropertyValidator<string>(x => !IsDailyNorm(x), P.Emp_FillCorectdailyNorm)
            };

            this.InitCrossValidators();
        }

        private static bool IsDailyNorm(string text)
        {
            // Worked cases: "8:30" gives 8.5 and passes; "24:30" gives 24.5 and "0:00" gives 0,
            // both rejected; "8" or null splits into one part and fails.
            var parts = (text ?? string.Empty).Split(':');
            if (parts.Length != 2 || !int.TryParse(parts[0], out var hours) || !int.TryParse(parts[1], out var minutes)
                || hours < 0 || minutes < 0 || minutes > 59)
            {
                return false;
            }

            var total = hours + minutes / 60.0;
            return total > 0 && total <= 24;
        }
    }
}
