/*
 * Drives the server connection page of the company wizard for three cases: creating a new e-files
 * database, checking connection details for an existing one, and repair mode, which reconfigures
 * an existing connection. Initialize adjusts the title and button text for the mode; in repair
 * mode it also prefills server and database from the stored connection string.
 * NextBackgroundOperation picks the delegate the base page runs when the user continues. That is
 * creation (or repair) when ServerDataType is Create, otherwise validation alone. Creation always
 * calls validation first, and both methods write their results into the shared AddCompanyData:
 * errors to the page properties and the outcome to DCompanySummaryModel.IsOK.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using Microsoft.Practices.Unity;
    using PrilaDex.Administration.ApplicationLayer;
    using PrilaDex.Administration.ApplicationLayer.ViewModels;
    using PrilaDex.Administration.BusinessLayer.Models;
    using PrilaDex.Administration.Interfaces;
    using PrilaDex.Administration.Interfaces.Models;
    using PrilaDex.Common.Styles.Generic;
    using PrilaDex.Common.Styles.Generic.Services;
    using PrilaDex.Common.Styles.Generic.Validations;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Common.Styles.Generic.Wrappers;
    using PrilaDex.OnlineLicencing.Interfaces;
    using PrilaDex.Payroll.PersonalFiles.Interfaces;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class AddDatabaseServerDataViewModel : ServerDataViewModel
    {
        #region Properties

        private IAddCompanyData Model { get; set; }

        protected virtual IMessageBoxService MessageBoxService { get { return null; } }
        #endregion

        #region Constructor

        private IUnityContainer container;
        private ISageMessageBoxService sageMessageBoxService;
        /// <summary>
        /// Set once by the constructor; it switches both Initialize and the create step between
        /// repair and normal behaviour.
        /// </summary>
        private bool repairMode;

        public AddDatabaseServerDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, AddCompanyData data, bool repairMode = false)
            : base(container, sageMessageBoxService, data)
        {
            this.repairMode = repairMode;
            this.Model = data;
            this.container = container;
            this.sageMessageBoxService = sageMessageBoxService;

        }

        #endregion

        #region Methods

        /// <summary>
        /// base.Initialize runs first, so anything set here overrides the base page's defaults.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // In repair mode, nothing is prefilled when the service is not registered or
            // GetDataFromConnectionString returns null.
            if (repairMode)
            {
                TitleString = $"Konfiguracja połączenia z bazą e-Teczki";
                if (container.IsRegistered(typeof(IPersonalFilesLocalDatabaseService)))
                {
                    var repo = container.Resolve<IPersonalFilesLocalDatabaseService>();

                    var csData = repo.GetDataFromConnectionString();

                    if (csData != null)
                    {
                        // The empty task exists only to queue the continuation on the
                        // synchronization context current during Initialize, so the assignments
                        // run there later rather than inline. The explicit RaisePropertyChanged
                        // calls then tell the bound view about the new values.
                        Task.Factory.StartNew(() =>
                        {
                            return;
                        }).ContinueWith(t =>
                        {
                            ServerName = csData.Item1;
                            DatabaseName = csData.Item2;

                            NextButtonText = "Konfiguruj";
                            this.RaisePropertyChanged(x => x.ServerName);
                            this.RaisePropertyChanged(x => x.DatabaseName);
                            this.RaisePropertyChanged(x => x.NextButtonText);

                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
            }
            else
            {
                // Outside repair mode, only the Create flow relabels the next button; the Open
                // flow keeps the base text.
                if (Model.DServerDataModel.ServerDataType == ServerDataType.Create)
                {
                    NextButtonText = Administration.ApplicationLayer.Properties.Resources.SetCompany;
                }
            }
        }

        /// <summary>
        /// Each helper stores the error and then raises a change for the matching field so the view
        /// re-reads its validation state.
        /// </summary>
        private void SetServerNameError(string error)
        {
            ServerNameError = error;
            this.RaisePropertyChanged(x => x.ServerName);
        }

        private void SetDatabaseNameError(string error)
        {
            DatabaseNameError = error;
            this.RaisePropertyChanged(x => x.DatabaseName);
        }

        private void SetUserNameError(string error)
        {
            UserNameError = error;
            this.RaisePropertyChanged(x => x.UserName);
        }


        /// <summary>
        /// True when a database with the typed name already exists on the server, which the
        /// validate step treats as a name conflict.
        /// </summary>
        private bool DatabaseError()
        {
            return DBAdministrator.CheckIfDatabaseExists(DatabaseName, Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked);
        }
        /// <summary>
        /// Inverted so that true means the connection test failed.
        /// </summary>
        private bool ServerError()
        {
            return !DBAdministrator.TestConnection(Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked);
        }

        /// <summary>
        /// Validation must pass before anything is written to the server. After that, repair mode
        /// calls RepairConnection and otherwise CreateDatabase. The return value reflects
        /// validation and the repair exception path only; whether creation succeeded is carried by
        /// DCompanySummaryModel.IsOK.
        /// </summary>
        private bool NextBackgroundOperationCreateDatabase()
        {
            bool hasErrors = false;

            if (!NextBackgroundOperationValidate())
                return false;

            if (container.IsRegistered(typeof(IPersonalFilesLocalDatabaseService)))
            {
                var repo = container.Resolve<IPersonalFilesLocalDatabaseService>();

                if (repairMode)
                {
                    try
                    {
                        // If RepairConnection returns false without throwing, IsOK is left
                        // untouched and the step still returns true.
                        if (repo.RepairConnection(Model))
                            Model.DCompanySummaryModel.IsOK = true;
                    }
                    catch (Exception ex)
                    {
                        Model.DCompanySummaryModel.IsOK = false;
                        sageMessageBoxService.ShowError($"Wystapił błąd podczas naprawy połączenia.\r\nKomunikat z serwera bazy danych:\r\n{ex.Message}");
                        return false;
                    }
                }
                else
                {
                    // On success or failure, the summary collection below is rebuilt from
                    // CompanyDataList so the summary page can show the result.
                    if (repo.CreateDatabase(Model, this.sageMessageBoxService))
                    {
                        Model.DCompanySummaryModel.IsOK = true;
                    }
                    else
                    {
                        Model.DCompanySummaryModel.IsOK = false;
                    }

                    if (Model.CompanyDataList != null)
                    {
                        Model.DCompanySummaryModel.CompanyDataSummary = new ObservableCollection<ISummaryNode>();
                        Model.CompanyDataList.ForEach(c => Model.DCompanySummaryModel.CompanyDataSummary.Add(c.Summary));
                    }

                }
            }

            return !hasErrors;
        }

        /// <summary>
        /// Checks run in order and stop early. First the connection must work. Then SQL
        /// authentication must not be reported as disabled. Only then come the database-name check
        /// and the login checks on the bottom panel.
        /// </summary>
        private bool NextBackgroundOperationValidate()
        {
            bool hasErrors = false;

            hasErrors = ServerError();
            if (hasErrors)
            {
                ValidationByPropertyAttribute.SetError(this, x => x.ServerName, PrilaDex.Administration.ApplicationLayer.Properties.Resources.ServerConnectionError);
            }
            else
            {
                if (!hasErrors)
                {
                    // A null result counts as acceptable; only an explicit false blocks the step.
                    // That case reaches the message set in the else branch further down.
                    bool? ok = DBAdministrator.IsMixedModeEnabled(Model.DServerDataModel.ServerName, this.UserName, this.UserPassword, this.LoggingChecked);
                    if (ok != null && ok == false)
                    {
                        hasErrors = true;
                    }
                }

                if (!hasErrors)
                {
                    // Repair mode skips the existing-name check because it expects to reuse a
                    // database that is already there.
                    if (!repairMode && DatabaseVisibility && DatabaseError())
                    {
                        DatabaseNameError = PrilaDex.Administration.ApplicationLayer.Properties.Resources.DatabaseNameExists;
                        hasErrors = true;
                    }

                    // Login parameters are validated only while the bottom panel is visible; a
                    // true result from ValidateOperation means a problem was found.
                    if (this.BottomPanelVisibility)
                    {
                        if (LPViewModel.AdmAndUsrChecked)
                        {
                            if (LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName))
                            {
                                hasErrors = true;
                            }
                        }
                        else
                        {
                            if (LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName, this.UserName, this.UserPassword, this.LoggingChecked, true))
                            {
                                hasErrors = true;
                                // Expands the settings area when a login check fails so the
                                // offending fields become visible; the change is raised only when
                                // the value actually flips.
                                if (!SettingsChecked)
                                {
                                    SettingsChecked = true;
                                    this.RaisePropertyChanged(x => x.SettingsChecked);
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Reached only when the mixed-mode check returned false, because the earlier
                    // connection failure is handled in the outer branch.
                    SetServerNameError($"Serwer bazy danych ma wyłączone uwierzytelnianie Sql.");
                }
            }

            // Validate refreshes the page's IDataErrorInfo state so every error set above shows at
            // once.
            if (hasErrors)
            {
                Validate();
                return false;
            }

            return !hasErrors;
        }
        /// <summary>
        /// Create uses the creating or repairing delegate; every other ServerDataType only
        /// validates the connection.
        /// </summary>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            if (Model.DServerDataModel.ServerDataType == ServerDataType.Create)
                func = NextBackgroundOperationCreateDatabase;
            else
                func = NextBackgroundOperationValidate;
        }

        #endregion

    }
}
