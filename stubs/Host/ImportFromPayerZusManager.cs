// Stands in for the shell's saving of insured persons from the payer program as employees
// (IImportFromPayerZusManager): the employees are kept in memory; a person whose identity
// (PESEL, else document) an employee already has is refused as a duplicate (status 1); the
// statuses are the project's ImportFromPayerStatus.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.DTO;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace Stubs.Host
{
    public class ImportFromPayerZusManager : IImportFromPayerZusManager
    {
        /// <summary>
        /// The employees saved, or put in by the test or run.
        /// </summary>
        public List<IInsuredPerson> Employees { get; } = new List<IInsuredPerson>();

        public List<IImportFromPayerStatus> SaveInsuredPersonsToEmployees(List<IInsuredPerson> insuredPersons)
        {
            var statuses = new List<IImportFromPayerStatus>();
            foreach (var person in insuredPersons)
            {
                var identity = person.InsuredPersonIdentData?.GetIdentityStringValue;
                bool duplicated = Employees.Any(e => e.InsuredPersonIdentData?.GetIdentityStringValue == identity);
                if (!duplicated)
                {
                    Employees.Add(person);
                }
                statuses.Add(new ImportFromPayerStatus(person.InsuredPersonBaseData.ID, (byte)(duplicated ? 1 : 0)));
            }
            return statuses;
        }

        public void Dispose()
        {
        }
    }
}
