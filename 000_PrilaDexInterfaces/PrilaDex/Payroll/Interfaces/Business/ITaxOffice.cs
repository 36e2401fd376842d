/*
 * A tax office as ITaxOfficeMgr.GetTaxOffices lists it, through getters only.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface ITaxOffice
    {
        int Id { get; }

        string Nazwa { get; }

        string Address { get; }
    }
}
