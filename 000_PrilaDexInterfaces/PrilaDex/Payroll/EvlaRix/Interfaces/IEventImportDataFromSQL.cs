using System;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IEventImportDataFromSQL
    {
        int IdEmployee { get; }

        string EmployeeName { get; }

        Guid EventGuid { get; }

        /// <summary>
        /// Texts of the import summary for an added, removed or not removed event.
        /// </summary>
        string GetDescription { get; }

        string GetDescriptionRemoved { get; }

        string GetDescriptionNotRemoved { get; }
    }
}
