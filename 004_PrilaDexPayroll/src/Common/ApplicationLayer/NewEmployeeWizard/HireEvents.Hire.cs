using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public partial class HireEvents
    {
        /// <summary>
        /// Hires the employee on the employment date: the hiring event of the contract type (its
        /// attribute is the GUS code) and payment type (its value), then the work agreement that
        /// goes with it, each deactivating the actions listed for it.
        /// </summary>
        public bool HireEmployee(DateTime employmentDate, DictionaryElement contractType, DictionaryElement PaymentType)
        {
            if (employmentDate == DateTime.MinValue || PaymentType == null)
            {
                return false;
            }
            int.TryParse(contractType?.Attribute, out var gusCode);
            var key = EmployeeEventsMappings.CreateWorkTypeKey((EmployeeEventsEnums.GUSContractType)gusCode, PaymentType.Value);
            if (!EmployeeEventsMappings.WorkTypeMapping.TryGetValue(key, out var workType))
            {
                msgService.ShowError("Nie można zatrudnić pracownika: brak zdarzenia dla wybranego rodzaju umowy i wynagrodzenia.");
                return false;
            }
            var agreement = (int)EmployeeEventsMappings.WorkAgreementMapping[workType];
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            return empEvents.Value.AssignAndExecuteEvent((int)workType, employmentDate, employmentDate, EmployeeEventsMappings.ActionsToDeactivateMapping[(int)workType])
                && empEvents.Value.AssignAndExecuteEvent(agreement, employmentDate, employmentDate, EmployeeEventsMappings.ActionsToDeactivateMapping[agreement]);
        }
    }
}
