/*
 * Carries the state of an import of insured persons: connection settings for both database
 * engines, the engine flag, the database and payer list, and the identities imported or not
 * imported with their counts.
 */
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.Models
{
    public class ImportFromPayerData : IImportFromPayerData
    {
        /// <summary>
        /// Every reference starts non-null and every list empty, so callers can add items and set
        /// connection fields at once; IsMSSQLEngine starts false, and no code here ties the counts
        /// to the list lengths.
        /// </summary>
        public ImportFromPayerData()
        {
            this.MSSQLConnectionData = new MSSQLConnectionData();
            this.AccessConnectionData = new AccessConnectionData();
            this.ListDatabaseAndPayer = new ListDatabaseAndPayer();

            InsuredPersonsIdentData = new List<IInsuredPersonIdentData>();
            NotImportedInsuredPersonsIdentData = new List<IInsuredPersonIdentData>();

            this.ImportedInsuredPersonsCount = 0;
            this.NotImportedInsuredPersonsCount = 0;
        }

        public IMSSQLConnectionData MSSQLConnectionData { get; set; }

        public IAccessConnectionData AccessConnectionData { get; set; }

        public IListDatabaseAndPayer ListDatabaseAndPayer { get; set; }


        public bool IsMSSQLEngine { get; set; }

        public List<IInsuredPersonIdentData> InsuredPersonsIdentData { get; set; }

        public List<IInsuredPersonIdentData> NotImportedInsuredPersonsIdentData { get; set; }

        public int ImportedInsuredPersonsCount { get; set; }

        public int NotImportedInsuredPersonsCount { get; set; }
    }
}
