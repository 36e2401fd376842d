/*
 * The last page of an add-company wizard. It reads the outcome and the summary nodes from the
 * wizard's shared data on every access. Because going back and forward are both blocked, the
 * wizard ends here.
 */
using System.Collections.ObjectModel;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The last page of an add-company wizard: whether it succeeded and what was set up.
    /// </summary>
    public class CompanySummaryViewModel : WizardPageViewModel
    {
        private readonly AddCompanyData data;

        public CompanySummaryViewModel(ISageMessageBoxService sageMessageBoxService, IAddCompanyConfiguration configuration, AddCompanyData data)
            : base(sageMessageBoxService)
        {
            this.data = data;
        }

        /// <summary>
        /// This is null when there is no summary model, or when the model has not set its outcome
        /// yet.
        /// </summary>
        public bool? IsOK => data.DCompanySummaryModel?.IsOK;

        public ObservableCollection<ISummaryNode> Summary => data.DCompanySummaryModel?.CompanyDataSummary;

        /// <summary>
        /// Both overrides return false, so the page cannot be left through the wizard's navigation.
        /// </summary>
        public override bool CanGoBack => false;

        public override bool CanGoNext => false;
    }
}
