/*
 * Backs the wizard page where the user points the import at an Access database file and enters a
 * user name and password, optionally picking the .mdb file through an open-file dialog. The last
 * saved path is kept in application settings and offered again on initialization. Save copies the
 * path and credentials into the shared import model. On Next, a background check opens an ODBC
 * connection with those values; if it fails, the file path field gets a connection error and the
 * check returns false.
 */
using System;
using Resources = PrilaDex.Administration.ApplicationLayer.Properties.Resources;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using System.Data.Odbc;
using System.IO;
using System.Data;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.Services;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.PayerZus.Interfaces;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Properties;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Wizard page to set Access data
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class ServerAccessDataPayerViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Holds the page title, which stays empty until Initialize sets it.
        /// </summary>
        private string myTitle = string.Empty;
        private string infoString = string.Empty;
        private string titleString = string.Empty;
        private string tooltipString = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerAccessDataPayerViewModel(ISageMessageBoxService sageMessageBoxService, IImportFromPayerData data) : base(sageMessageBoxService, false)
        {
            Model = data;
            BackButtonVisibility = false;
        }

        private IImportFromPayerData Model { get; set; }

        /// <summary>
        /// Service for open access database
        /// </summary>
        protected IOpenFileDialogService OpenFileDialogService
        {
            get
            {
                // FileChoose sets the filter through one access to this property and shows the
                // dialog through another, so both accesses must yield the same service instance.
                return this.GetService<IOpenFileDialogService>();
            }
        }

        protected virtual string Msg
        {
            get
            {
                return " ";
            }
        }

        /// <summary>
        /// Title strting message
        /// </summary>
        public virtual string TitleString
        {
            get
            {
                return titleString;
            }
            set
            {
                titleString = value;
            }
        }

        /// <summary>
        /// Information sting on top of page
        /// </summary>
        public virtual string InfoString
        {
            get
            {
                return infoString;
            }
            private set
            {
                infoString = value;
            }
        }

        /// <summary>
        /// Question button tooltip string
        /// </summary>
        public virtual string TooltipString
        {
            get
            {
                return tooltipString;
            }
            private set
            {
                tooltipString = value;
            }
        }

        /// <summary>
        /// Cancel enabled
        /// </summary>
        public override bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Close page
        /// </summary>
        public override bool? CanClose
        {
            get
            {
                return base.CanClose;
            }
        }

        /// <summary>
        /// Window title
        /// </summary>
        public override string Title
        {
            get
            {
                return myTitle;
            }
        }

        /// <summary>
        /// Can back
        /// </summary>
        public override bool CanGoBack
        {
            get
            {
                // Back is disabled here, matching the Back button hidden in the constructor.
                return false;
            }
        }

        /// <summary>
        /// FixedFieldWidth
        /// </summary>
        public virtual int FixedFieldWidth
        {
            get
            {
                return 330;
            }
        }

        /// <summary>
        /// Minimal width settings field
        /// </summary>
        public virtual int MinAddSettingsColWidth
        {
            get
            {
                return 240;
            }
        }

        /// <summary>
        /// Setting server names popup open
        /// </summary>
        public virtual bool ServerNamesPopupOpen { get; set; }

        /// <summary>
        /// Width first column
        /// </summary>
        public virtual int FirstColumnWidth
        {
            get
            {
                return 89;
            }
        }

        /// <summary>
        /// File Path
        /// </summary>
        [ValidationByPropertyAttribute]
        public virtual string FilePath { get; set; }

        /// <summary>
        /// Path error message
        /// </summary>
        public virtual string FilePathError { get; set; }

        /// <summary>
        /// User Name
        /// </summary>
        public virtual string UserName { get; set; }

        /// <summary>
        /// User Password
        /// </summary>
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Validation Path Property
        /// </summary>
        /// <returns>Is error</returns>
        protected virtual bool FilePathValidation()
        {
            // An empty path or one that File.Exists rejects is an error. File.Exists also returns
            // false for invalid or inaccessible paths, so those get the not-found message too.
            bool isError = string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath);
            FilePathError = isError ? PayerResource.DatabaseAccessNotFound : string.Empty;
            this.RaisePropertyChanged(x => x.FilePath);
            return isError;
        }

        /// <summary>
        /// Sets the file path error text directly, bypassing the existence check, and raises the
        /// change so the field shows it.
        /// </summary>
        protected void SetServerNameError(string error)
        {
            FilePathError = error;
            this.RaisePropertyChanged(x => x.FilePath);
        }

        /// <summary>
        /// Init window
        /// </summary>
        protected override void Initialize()
        {
            ValidationByPropertyAttribute.ClearAllErrors(this);
            TitleString = PayerResource.DatabaseChooseString;
            InfoString = PayerResource.AddCompanyPageInfo;
            TooltipString = Resources.AddCompanyTooltip;
            myTitle = PayerResource.AccessServer;
            // The user name is reset to this default on every Initialize, replacing any value
            // typed earlier.
            UserName = "Administrator";
            // The remembered path is applied only when one was saved; otherwise FilePath keeps its
            // current value.
            if (!string.IsNullOrEmpty(Settings.Default.LastAccessDatabase))
            {
                FilePath = Settings.Default.LastAccessDatabase;
            }
        }

        /// <summary>
        /// Save in model data
        /// </summary>
        protected override void Save()
        {
            // Path and credentials go into the shared model's Access connection data, which
            // PayerListViewModel uses to open its connection when the engine is not MSSQL.
            Model.AccessConnectionData.FilePath = FilePath;
            Model.AccessConnectionData.UserName = UserName;
            Model.AccessConnectionData.UserPassword = UserPassword;
            // The path is remembered in the setting that Initialize reads back.
            Settings.Default.LastAccessDatabase = FilePath;
            base.Save();
        }

        public override void ValidateProperties()
        {
            FilePathValidation();
        }

        /// <summary>
        /// Next button click
        /// </summary>
        /// <param name="func">Methot to next page</param>
        /// <param name="msg">Loading msg</param>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            msg = Msg;
            func = () => Func();
        }

        /// <summary>
        /// Choose access database file
        /// </summary>
        public void FileChoose()
        {
            // The filter offers only .mdb files; a cancelled dialog leaves FilePath as it was.
            this.OpenFileDialogService.Filter = "Baza danych MS Access|*.mdb";
            var oFD = this.OpenFileDialogService;
            if(!oFD.ShowDialog())
            {
                return;
            }
            // Assigning the virtual POCO property raises its change, so the bound field shows the
            // chosen path.
            this.FilePath = oFD.GetFullFileName();
        }

        /// <summary>
        /// Next button operation
        /// </summary>
        /// <returns>Can go to next page</returns>
        protected virtual bool Func()
        {
            bool res = false;
            // ServerError returns true on failure. In that case the connection error is recorded
            // both in the validation attribute and in FilePathError, validation is rerun and the
            // page refuses to continue.
            res = ServerError();
            if (res)
            {
                ValidationByPropertyAttribute.SetError(this, x => x.FilePath, PayerResource.AccessConnectionError);
                SetServerNameError(PayerResource.AccessConnectionError);
                base.Validate();
                return false;
            }
            // Here res is false, so this returns true.
            return !res;
        }

        protected bool ServerError()
        {
            try
            {
                // The connection is disposed when the using block ends, whether Open succeeded or
                // threw.
                using (var con = new OdbcConnection())
                {
                    var builder = new OdbcConnectionStringBuilder();
                    // The Access ODBC driver is named directly; Dbq is the database file and Uid
                    // and Pwd are the credentials, with nulls replaced by empty strings.
                    builder.Driver = "Microsoft Access Driver (*.mdb)";
                    builder["Dbq"] = FilePath ?? string.Empty;
                    builder["Uid"] = UserName ?? string.Empty;
                    builder["Pwd"] = UserPassword ?? string.Empty;
                    string constr = builder.ConnectionString;
                    con.ConnectionString = constr;
                    // Success is reported only when Open returns and the state is Open. Any
                    // exception, such as a missing driver, a wrong password or an unreadable file,
                    // makes the method return true, meaning error.
                    con.Open();
                    if (con.State == ConnectionState.Open)
                    {
                        con.Close();
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return true;
            }
            // Reaching this line means Open returned without an Open state, which also counts as
            // an error.
            return true;
        }
    }
}
