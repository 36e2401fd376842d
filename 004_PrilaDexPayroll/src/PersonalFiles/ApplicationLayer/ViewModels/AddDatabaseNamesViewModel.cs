/*
 * Runs the step of a company-adding wizard that attaches an existing database, on a page that
 * lists the databases found on the chosen server. SetDatabaseNames fills that list from the server
 * details already stored in the shared AddCompanyData. When the user moves on, the base page
 * receives NextBackgroundOperationAddDatabase through NextBackgroundOperation. That method
 * validates the database and the login settings, writes any errors back to the page, and then asks
 * IPersonalFilesLocalDatabaseService to add the database. Afterwards it rebuilds the summary
 * collection that the final summary page reads.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using Microsoft.Practices.Unity;
    using PrilaDex.Administration.ApplicationLayer;
    using PrilaDex.Administration.ApplicationLayer.ViewModels;
    using PrilaDex.Administration.BusinessLayer.Models;
    using PrilaDex.Administration.Interfaces.Models;
    using PrilaDex.Common.Styles.Generic;
    using PrilaDex.Common.Styles.Generic.Services;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Common.Styles.Generic.Wrappers;
    using PrilaDex.OnlineLicencing.Interfaces;
    using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
    using PrilaDex.Payroll.PersonalFiles.Interfaces;
    using System;
    using System.Collections.ObjectModel;

    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class AddDatabaseNamesViewModel : DatabaseNamesViewModel
    {
        #region Properties

        /// <summary>
        /// Same AddCompanyData instance the base class receives, kept under its interface so this
        /// page can read and write the server, login and summary models.
        /// </summary>
        private IAddCompanyData Model { get; set; }

        protected virtual IMessageBoxService MessageBoxService { get { return null; } }
        #endregion

        #region Constructor

        private IUnityContainer container;
        private ISageMessageBoxService sageMessageBoxService;

        public AddDatabaseNamesViewModel(ISageMessageBoxService sageMessageBoxService, AddCompanyData data, IUnityContainer container)
            : base(sageMessageBoxService, data, container)
        {
            this.Model = data;
            this.container = container;
            this.sageMessageBoxService = sageMessageBoxService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false, and shows errors through Validate, when any check fails. Also returns
        /// false when no IPersonalFilesLocalDatabaseService is registered. Once validation passes
        /// it returns true even if AddDatabase fails; that outcome is reported only through
        /// DCompanySummaryModel.IsOK.
        /// </summary>
        bool NextBackgroundOperationAddDatabase()
        {
            bool hasErrors = false;
            string error = string.Empty;
            if (container.IsRegistered(typeof(IPersonalFilesLocalDatabaseService)))
            {
                var repo = container.Resolve<IPersonalFilesLocalDatabaseService>();
                // ValidateDatabase fills error through ref, and that text becomes
                // DatabaseNameError, so it stays empty when validation succeeds.
                if (!repo.ValidateDatabase(Model.DServerDataModel.ServerName, Model.DServerDataModel.DatabaseName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked, ref error))
                {
                    this.DatabaseNameError = error;
                    hasErrors = true;
                }
                if (!hasErrors)
                {
                    // LPViewModel.ValidateOperation returns true when it finds a problem, which is
                    // why its result is stored straight into hasErrors.
                    if (LPViewModel.AdmAndUsrChecked)
                    {
                        hasErrors = LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName);

                    }
                    else
                    {
                        // Login lookups below run only when this validation also passes.
                        hasErrors = LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked, true);
                        if (!hasErrors)
                        {
                            // Each ref variable starts with the default login name. When
                            // SetDBUserLoginIfExists returns true, whatever it placed in the
                            // variable replaces the name in DLogParametersModel; otherwise the
                            // model keeps its previous value.
                            string dbaLogin = "SSDBAdmin";
                            if (DBAdministrator.SetDBUserLoginIfExists(Model.DServerDataModel.ServerName, Model.DServerDataModel.LoggingChecked, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, DatabaseName, "SSDBAdmin", ref dbaLogin))
                            {
                                Model.DLogParametersModel.DBAdminName = dbaLogin;
                            }

                            string dbuLogin = "SSDBUser";
                            if (DBAdministrator.SetDBUserLoginIfExists(Model.DServerDataModel.ServerName, Model.DServerDataModel.LoggingChecked, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, DatabaseName, "SSDBUser", ref dbuLogin))
                            {
                                Model.DLogParametersModel.DBUserName = dbuLogin;
                            }

                        }

                    }
                }

                // Validate re-evaluates the page's error properties, so a message set above, such
                // as DatabaseNameError, appears on screen before the step is rejected.
                if (hasErrors)
                {
                    Validate();
                    return false;
                }

                if (repo.AddDatabase(Model, sageMessageBoxService))
                {
                    Model.DCompanySummaryModel.IsOK = true;
                }
                else
                {
                    Model.DCompanySummaryModel.IsOK = false;
                }

                // A fresh collection replaces the old one, so repeating this step does not
                // duplicate entries; it holds one summary node per item in CompanyDataList.
                if (Model.CompanyDataList != null)
                {
                    Model.DCompanySummaryModel.CompanyDataSummary = new ObservableCollection<ISummaryNode>();
                    Model.CompanyDataList.ForEach(c => Model.DCompanySummaryModel.CompanyDataSummary.Add(c.Summary));
                }

            }
            else
            {
                // Without the database service nothing can be checked or added, so the step is
                // refused.
                hasErrors = true;
            }
            return !hasErrors;

        }
        /// <summary>
        /// Only func is set; msg keeps whatever value the caller passed in.
        /// </summary>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            func = NextBackgroundOperationAddDatabase;
        }

        protected override void SetDatabaseNames()
        {
            DatabaseNames = DBAdministrator.GetDatabasesFromServer(Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked);
            // Preselects the first database found, or clears the selection when the server returns
            // a null or empty list.
            DatabaseName = DatabaseNames != null && DatabaseNames.Count > 0 ? DatabaseNames[0] : null;
        }

        private void AddCompanySummary(ICompanyData c)
        {
            Model.DCompanySummaryModel.CompanyDataSummary.Add(c.Summary);
        }
        #endregion
    }
}
