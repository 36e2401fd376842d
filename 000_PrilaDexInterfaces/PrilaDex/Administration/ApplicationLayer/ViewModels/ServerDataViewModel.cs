/*
 * The server page of an add-company wizard. ServerName, DatabaseName, UserName, UserPassword and
 * LoggingChecked read and write the shared DServerDataModel directly, so no value is kept on the
 * page itself. DServerDataModel must already be set, because each of these properties dereferences
 * it. The error, editing and visibility flags are plain page state, and LPViewModel edits the
 * shared logins model.
 */
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.ViewModels;
using Unity;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The wizard page of the database server: its name, the login, the database name and the
    /// database logins; the values go straight to the wizard's server data.
    /// </summary>
    public class ServerDataViewModel : WizardPageViewModel
    {
        private readonly AddCompanyData data;

        public ServerDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, AddCompanyData data)
            : base(sageMessageBoxService)
        {
            this.data = data;
            LPViewModel = new LogParametersViewModel(data.DLogParametersModel);
            // Only the database field starts visible; the other page flags keep their default of
            // false until set.
            DatabaseVisibility = true;
        }

        [ValidationByProperty]
        public string ServerName
        {
            get { return data.DServerDataModel.ServerName; }
            set { data.DServerDataModel.ServerName = value; }
        }

        [ValidationByProperty]
        public string DatabaseName
        {
            get { return data.DServerDataModel.DatabaseName; }
            set { data.DServerDataModel.DatabaseName = value; }
        }

        [ValidationByProperty]
        public string UserName
        {
            get { return data.DServerDataModel.UserName; }
            set { data.DServerDataModel.UserName = value; }
        }

        /// <summary>
        /// Unlike the three properties above, the password has no ValidationByProperty attribute,
        /// so an empty password is accepted here.
        /// </summary>
        public string UserPassword
        {
            get { return data.DServerDataModel.UserPassword; }
            set { data.DServerDataModel.UserPassword = value; }
        }

        /// <summary>
        /// When this is true, the server is reached with the Windows login, and UserName and
        /// UserPassword are not used for it.
        /// </summary>
        public bool LoggingChecked
        {
            get { return data.DServerDataModel.LoggingChecked; }
            set { data.DServerDataModel.LoggingChecked = value; }
        }

        public virtual string ServerNameError { get; set; }

        public virtual string DatabaseNameError { get; set; }

        public virtual string UserNameError { get; set; }

        public virtual bool DisableServerEditing { get; set; }

        public virtual bool DisableDatabaseEditing { get; set; }

        public virtual bool DatabaseVisibility { get; set; }

        public virtual bool BottomPanelVisibility { get; set; }

        public virtual bool SettingsChecked { get; set; }

        /// <summary>
        /// This is created once in the constructor around data.DLogParametersModel and is never
        /// replaced from outside.
        /// </summary>
        public LogParametersViewModel LPViewModel { get; private set; }
    }
}
