/*
 * The wizard page for choosing an existing database. DatabaseName reads and writes the shared
 * server data, and LPViewModel edits the same logins model that the other pages wrap. Initialize
 * fills the name list through the overridable SetDatabaseNames.
 */
using System.Collections.Generic;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.ViewModels;
using Unity;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The wizard page where an existing database of the server is chosen; the list is read when
    /// the page is initialized (SetDatabaseNames).
    /// </summary>
    public class DatabaseNamesViewModel : WizardPageViewModel
    {
        private readonly AddCompanyData data;

        public DatabaseNamesViewModel(ISageMessageBoxService sageMessageBoxService, AddCompanyData data, IUnityContainer container)
            : base(sageMessageBoxService)
        {
            this.data = data;
            // LPViewModel wraps the wizard's own DLogParametersModel instead of a copy, so login
            // names set here are seen by every page built on the same data.
            LPViewModel = new LogParametersViewModel(data.DLogParametersModel);
        }

        public virtual List<string> DatabaseNames { get; set; }

        [ValidationByProperty]
        public string DatabaseName
        {
            // AddCompanyData does not create DServerDataModel, so it must be set before this
            // property is read or written.
            get { return data.DServerDataModel.DatabaseName; }
            set { data.DServerDataModel.DatabaseName = value; }
        }

        public virtual string DatabaseNameError { get; set; }

        public LogParametersViewModel LPViewModel { get; private set; }

        protected override void Initialize()
        {
            SetDatabaseNames();
        }

        /// <summary>
        /// This base version does nothing, so DatabaseNames stays null unless a derived page
        /// overrides this method and fills it.
        /// </summary>
        protected virtual void SetDatabaseNames()
        {
        }
    }
}
