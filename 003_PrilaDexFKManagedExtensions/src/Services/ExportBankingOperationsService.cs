/*
 * Holds what is needed to export banking operations: a banking operations repository, an Excel
 * export service typed to BankingOperation, and an evidence-number source. The class sets these
 * three private fields in its constructor and declares no other members.
 */
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.BusinessLayer.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Services;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.ManagedExtensions.Forms.Dialogs;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using Lorvomex.Common.Application;
using Lorvomex.Common.Defs;
using Lorvomex.Common.UI.Controls;
using System.Windows;
using static PrilaDex.FK.ManagedExtensions.Forms.Dialogs.BankingOperationsExportDlg;

namespace PrilaDex.FK.ManagedExtensions.Services
{
    public class ExportBankingOperationsService : IExportBankingOperationsService
    {
        private IBankingOperationsRepository bankingOperationsRepository;
        private IExportToExcelService<BankingOperation> export;
        private IFkEvidenceNumbers fkEvidenceNumbers;

        /// <summary>
        /// The evidence-number dependency comes from the caller, while the repository and the
        /// exporter are built here with their parameterless constructors, so a caller cannot
        /// substitute them.
        /// </summary>
        public ExportBankingOperationsService(IFkEvidenceNumbers fkEvidenceNumbers)
        {
            bankingOperationsRepository = new BankingOperationsRepository();
            export = new ExportToExcelService<BankingOperation>();
            this.fkEvidenceNumbers = fkEvidenceNumbers;
        }
    }
}
