using System;
using System.Collections.Generic;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    /// <summary>
    /// The shell's import of insured persons into the employee register.
    /// </summary>
    public interface IImportFromPayerZusManager : IDisposable
    {
        /// <summary>
        /// Saves the persons as employees and gives a status for each.
        /// </summary>
        List<IImportFromPayerStatus> SaveInsuredPersonsToEmployees(List<IInsuredPerson> insuredPersons);
    }
}
