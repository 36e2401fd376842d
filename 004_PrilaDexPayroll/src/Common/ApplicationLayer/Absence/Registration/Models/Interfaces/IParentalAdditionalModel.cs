/*
 * Declares a single yes/no save check; IParentalModel holds one as AnotherTypeViewModel.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces
{
    public interface IParentalAdditionalModel
    {
        bool CanBeSaved();
    }
}
