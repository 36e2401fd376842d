using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's tax offices.
    /// </summary>
    public interface ITaxOfficeMgr
    {
        IEnumerable<ITaxOffice> GetTaxOffices();
    }
}
