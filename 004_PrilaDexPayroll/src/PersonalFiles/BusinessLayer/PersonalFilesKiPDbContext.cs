using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities;
using PrilaDex.Payroll.Interfaces;
using CommonServiceLocator;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    /// <summary>
    /// The personal-files tables of the payroll database: which reports print which personal-files
    /// document types (kd.MAPRAP), read through the program's database access.
    /// </summary>
    public class PersonalFilesKiPDbContext : IDisposable
    {
        private const string ReportsQuery = "SELECT id AS ID, skrot AS ReportShortName, isrpx AS IsRpx, eteczka_shortname AS DocumentTypeShortName, eteczka_doctypedef AS DocTypeDef FROM kd.MAPRAP";

        public IEnumerable<ReportsDocumentType> ReportsDocumentTypes
        {
            get { return ServiceLocator.Current.GetInstance<IStoredProcedureManager>().ExecuteQuery<ReportsDocumentType>(ReportsQuery); }
        }

        public void Dispose()
        {
        }
    }
}
