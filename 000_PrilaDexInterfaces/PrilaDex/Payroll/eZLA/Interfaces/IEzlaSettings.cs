using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Settings of the certificate import: service access, archive names and absence definitions.
    /// </summary>
    public interface IEzlaSettings
    {
        string ApiZUS { get; }

        string EMail { get; }

        string Password { get; }

        string PasswordZip { get; }

        List<string> PueReportFileNames { get; }

        DateTime? LastSynchronize { get; set; }

        int GetDefinitonIdAbsence(IAbsenceEnumType absenceEnumType);

        string GetDefinitionDescriptionAbsence(IAbsenceEnumType absenceEnumType);

        bool ValidateEvents { get; }
    }
}
