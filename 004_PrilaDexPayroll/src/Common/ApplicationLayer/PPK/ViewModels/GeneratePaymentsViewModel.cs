using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels
{
    using PPK = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

    /// <summary>
    /// View model of the dialog generating the month's contributions for the institution: it shows
    /// the contributions handed in, writes their document to a file or, in API mode, sends it
    /// through the selected plug-in, and saves what went out to the database.
    /// </summary>
    public class GeneratePaymentsViewModel
    {
        /// <summary>
        /// Serwis wyboru pliku do zapisu danych.
        /// </summary>
        protected ISaveFileDialogService SaveFileDialogService => this.GetService<ISaveFileDialogService>();

        public virtual IDispatcherService DispatcherService => null;

        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

        /// <summary>
        /// Składki miesiąca do wyświetlenia.
        /// </summary>
        public virtual ExtendedObservableCollection<IContributionsToSendSummaryExtended> ContributionsToDisplay { get; set; }

        protected bool ApiMode { get; set; }

        protected IPrepareDateToSend prepareDataToSend;

        private ApiSendData apiSendData;

        private List<IContributionsToSendSummaryExtended> contributionsToSend;

        /// <summary>
        /// The document of the month's contributions, built before the dialog opens.
        /// </summary>
        private PPK document;

        private DateTime selectedMonth;

        public virtual bool WaitShow { get; set; }

        public virtual string WaitShowMessage { get; set; }

        public virtual string SaveButtonContent { get; set; }

        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// The owner window the view hands in is not used here, so it is taken as an object: the
        /// view model names no WPF type.
        /// </summary>
        public GeneratePaymentsViewModel(
            IStoredProcedureManager storedProcedureManager,
            IPrepareDateToSend prepareDataToSend,
            List<IDictInfo> periodsForSelectedMonth,
            List<IContributionsToSendSummaryExtended> contributionsToSend,
            object document,
            DateTime selectedMonth,
            List<int> rightsEmployees,
            IPpkFileRepository iPpkFileRepository,
            IPpkParticipantRepository ppkParticipantRepository,
            IPPKParticipantDateRepository ppkParticipantDateRepository,
            IPpkContributionRepository ppkContributionRepository,
            IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkContributionCorrectionRepository ppkContributionCorrectionRepository,
            IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository,
            IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository,
            IPpkRecivedDataRepository ppkRecivedDataRepository,
            ApiPluginService apiPluginService,
            IRefundToDisplay refundToDisplay,
            ISettingsSafe iSettingsSafe,
            IPpkSettingsService ppkSettingsService,
            ICppEmployeeMgr cppEmployeeMgr,
            ILockService lockService,
            ILoginService loginService,
            IHRMgr hrMgr,
            IEventMgr eventMgr,
            IPeriodMgr periodMgr,
            IEmployeeMgr employeeMgr,
            Func<bool> isApiModeEnabledDelegate,
            IApplicationInfo applicationInfo,
            IKDApplicationInfo iKDApplicationInfo,
            bool apiMode,
            IContributionParametr contributionParametr,
            ICommonLayoutSettingsRepository commonLayoutSettingsRepository,
            object owner)
        {
            this.prepareDataToSend = prepareDataToSend;
            this.contributionsToSend = contributionsToSend;
            this.document = document as PPK;
            this.selectedMonth = selectedMonth;
            this.ApiMode = apiMode;

            var actualData = new ActualDataFromSQL(storedProcedureManager, loginService, apiPluginService, iSettingsSafe, ppkSettingsService);
            this.apiSendData = new ApiSendData(
                    actualData, storedProcedureManager, employeeMgr, cppEmployeeMgr
                    , loginService, hrMgr, eventMgr
                    , ppkParticipantRepository, ppkContributionTransferRepository, ppkRecivedDataRepository
                    , iSettingsSafe, ppkSettingsService, apiPluginService, apiPluginService?.SelectedPlugin?.ApiService);

            this.SaveButtonContent = ApiMode ? "Wyślij" : "Zapisz";
        }

        public void Loaded()
        {
            this.ContributionsToDisplay = new ExtendedObservableCollection<IContributionsToSendSummaryExtended>(this.contributionsToSend);
        }

        public void Cancel()
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Empty contributions are left out of what is written or sent. The dialog closes with true
        /// once the document is saved to the database; in API mode the document saved is the one
        /// the sending hands back, linked to the transfer the sending stored.
        /// </summary>
        public void SaveFile()
        {
            var toSave = (PPK)prepareDataToSend.RemoveEmptyContribution(this.document);
            if (toSave == null)
            {
                this.MessageBoxService.ShowMessage("Brak składek do wygenerowania.", "", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (!ApiMode)
            {
                this.SaveFileDialogService.DefaultFileName = "PPK-wpłaty-uczestników-" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                this.SaveFileDialogService.Filter = "Dokument PPK (*.ppk)|*.ppk|Plik .xml|*.xml";
                this.SaveFileDialogService.FilterIndex = 1;

                if (SaveFileDialogService.ShowDialog())
                {
                    // Written as the historical payments dialog writes it: indented UTF-8 without
                    // a byte order mark, no xsi and xsd declarations on the root element.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces(); ns.Add("", "");
                    var settings = new System.Xml.XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
                    using (var writer = System.Xml.XmlWriter.Create(SaveFileDialogService.GetFullFileName(), settings))
                    {
                        new XmlSerializer(typeof(PPK)).Serialize(writer, toSave, ns);
                    }

                    SaveToDatabase(toSave, FileStatusType.Generated, 0);
                }
            }
            else if (MessageBoxService.ShowMessage("Czy na pewno chcesz wysłać składki?", "", MessageButton.YesNo, MessageIcon.Information) == MessageResult.Yes)
            {
                this.WaitShow = true;
                this.WaitShowMessage = "Wysyłanie danych";
                PPK sent = null;
                string status = null;
                int contributionsTransferId = 0;
                var exportResult = new List<IExportMessage>();
                this.DispatcherService.RunTaskWithDispatcher(() =>
                {
                    sent = apiSendData.SendDocumentToApi(toSave, selectedMonth, true, exportResult, out status, out contributionsTransferId, true);
                }, () =>
                {
                    this.WaitShow = false;
                    this.WaitShowMessage = string.Empty;
                    if (sent == null)
                    {
                        MessageBoxService.ShowMessage(status ?? "Nie wysłano danych.", "Błąd", MessageButton.OK, MessageIcon.Error);
                    }
                    else
                    {
                        // The parts the institution rejected are reported before what went out is saved.
                        if (exportResult.Any(x => x.Error))
                        {
                            MessageBoxService.ShowMessage(string.Join(Environment.NewLine, exportResult.Where(x => x.Error).Select(x => x.Details)), "Błąd", MessageButton.OK, MessageIcon.Error);
                        }

                        SaveToDatabase(sent, FileStatusType.Sent, contributionsTransferId);
                    }
                }, null, t =>
                {
                    this.WaitShow = false;
                    this.WaitShowMessage = string.Empty;
                    MessageBoxService.ShowMessage(t.Exception?.InnerException?.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
                },
                "SaveFile");
            }
        }

        private void SaveToDatabase(PPK toSave, FileStatusType fileStatus, int contributionsTransferId)
        {
            if (prepareDataToSend.SaveAllDataToDatabase(toSave, selectedMonth, fileStatus, ApiMode, contributionsTransferId))
            {
                this.DialogResult = true;
            }
            else
            {
                MessageBoxService.ShowMessage("Błąd zapisu składek do bazy danych.", "Błąd", MessageButton.OK, MessageIcon.Error);
            }
        }
    }
}
