/*
 * Backs the last page of the import wizard. It reports how many insured persons were imported and
 * how many were not, reading both from the shared import data model, and lets the user copy that
 * summary to the clipboard. On initialization it sets IsImportSuccess, then starts a long
 * operation that posts one grid update cycle through the dispatcher.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.PayerZus.Interfaces;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using DevExpress.Mvvm;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    public class ImportFromPayerSummaryViewModel : WizardPageViewModel
    {
        public IGridControlSafeUpdateService GridSafeUpdateService
        {
            get
            {
                return this.GetService<IGridControlSafeUpdateService>();
            }
        }

        /// <summary>
        /// Returning null is the DevExpress POCO service-property pattern: an instance made by
        /// ViewModelSource overrides this virtual getter to supply the dispatcher service, so
        /// Initialize depends on the page being created through ViewModelSource.
        /// </summary>
        protected virtual IDispatcherService DispatcherService
        {
            get
            {
                return null;
            }
        }

        public override string Title
        {
            get
            {
                return "Podsumowanie";
            }
        }

        public IImportFromPayerData DataModel { get; }

        public virtual int GroupIndex { get; set; }

        public virtual bool IsImportSuccess { get; set; }

        public virtual string TitleString { get; set; }

        public override bool CanCancel
        {
            get
            {
                return true;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return base.NextButtonText;
            }
            set
            {
                base.NextButtonText = value;
            }
        }

        public ImportFromPayerSummaryViewModel(
          ISageMessageBoxService sageMessageBoxService,
          IImportFromPayerData dataModel)
          : base(sageMessageBoxService, true)
        {
            DataModel = dataModel;
            NextButtonText = PayerResource.Finish;
            CancelButtonVisibility = false;
            TitleString = "Podsumowanie importu pracowników";
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Success means nothing was left out. With 3 imported and 0 not imported this is true;
            // with 1 not imported it is false.
            IsImportSuccess = DataModel.NotImportedInsuredPersonsCount.Equals(0);
            // The BeginUpdate/EndUpdate pair is posted through the dispatcher instead of running
            // directly inside the long operation's action, so it runs on the dispatcher's thread.
            StartLongOperation("Przygotowywanie danych", (() => DispatcherService.BeginInvoke((Action)(() =>
            {
                GridSafeUpdateService.BeginUpdate();
                GridSafeUpdateService.EndUpdate();
            }))));
        }

        public void CopyToClipboard()
        {
            var text = "";
            text += $"Podsumowanie importu pracowników.{"\r\n"}";
            text = text + "Zaimportowano: " + DataModel.ImportedInsuredPersonsCount + "\tNiezaimportowano: " + DataModel.NotImportedInsuredPersonsCount + "\r\n\r\n";
            // The null-conditional Count makes a null list compare as false, so a null or empty
            // list adds no heading and no rows.
            if (DataModel.NotImportedInsuredPersonsIdentData?.Count > 0)
            {
                text += "Lista niezaimportowanych pracowników:\r\n";
                foreach (var insuredPersonsIdent in DataModel.NotImportedInsuredPersonsIdentData)
                {
                    // Each row is tab-separated, so two failed persons paste as two rows of four
                    // columns: surname, first name, identity string and status.
                    text = text + insuredPersonsIdent.Surname + "\t" + insuredPersonsIdent.FirstName + "\t" + insuredPersonsIdent.GetIdentityStringValue + "\t" + insuredPersonsIdent.StatusDescription + "\r\n";
                }
            }
            System.Windows.Clipboard.SetText(text);
        }
    }
}
