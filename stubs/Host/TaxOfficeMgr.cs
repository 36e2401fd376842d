// Stands in for the native program's register of tax offices (ITaxOfficeMgr): the offices the
// test or run puts in.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class TaxOfficeMgr : ITaxOfficeMgr
    {
        public List<ITaxOffice> Offices { get; } = new List<ITaxOffice>();

        public IEnumerable<ITaxOffice> GetTaxOffices() => Offices;
    }
}
