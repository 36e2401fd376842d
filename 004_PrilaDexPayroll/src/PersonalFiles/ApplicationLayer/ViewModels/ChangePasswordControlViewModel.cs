/*
 * Drives a password-change form for the logged-in user. The constructor resolves its services from
 * the Unity container and loads the user record that matches the login service's current user. It
 * then reads two values from the user settings: whether this is the first password, and the stored
 * current password. The form binds OldPassword, NewPassword1 and NewPassword2, and SaveCommand
 * runs Save. Save checks the inputs in a fixed order, asks the user manager to change the
 * password, then updates the personal-files connection settings.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    using Microsoft.Practices.Unity;
    using PersonalFilesApi.BusinessModel;
    using PersonalFilesApi.Client;
    using PrilaDex.Common.Interfaces;
    using PrilaDex.Common.Interfaces.Cryptography;
    using PrilaDex.Common.Tools;
    using PrilaDex.Common.Wpf.Commands;
    using PrilaDex.Payroll.PersonalFiles.Interfaces;
    using PrilaDex.Users.Interfaces.Repositories;
    using PrilaDex.Users.Interfaces.Services;
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Input;

    public class ChangePasswordControlViewModel : IDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Set only when the lookup by external id succeeds and returns data; otherwise it stays
        /// null.
        /// </summary>
        PersonalFilesApi.BusinessModel.User user;
        IUsersRepository userRepository;
        ISymmetricCryptographyService cryptoService;
        IExceptionHandler exceptionHandler;
        IShowMessage showMessageService;

        IUnityContainer container;

        IConnectionManager connectionManager;


        public ChangePasswordControlViewModel(IUnityContainer container)
        {

            this.container = container;
            // The connection manager is resolved first because the user client lookup below
            // depends on it.
            this.connectionManager = this.container.Resolve<IConnectionManager>();
            userRepository = this.container.Resolve<IUsersRepository>();
            cryptoService = this.container.Resolve<ISymmetricCryptographyService>();
            exceptionHandler = this.container.Resolve<IExceptionHandler>();
            showMessageService = this.container.Resolve<IShowMessage>();

            // When no client is returned, IsFirst stays false and oldPasswordComapre stays empty,
            // so IsValidOldPassword then accepts only an empty OldPassword.
            UserCli cli = connectionManager.GetUserClient(true);
            if (cli != null)
            {
                var loginService = container.Resolve<ILoginService>();
                // The current user's Id is turned into a string and used as the external id for
                // the lookup.
                var result = cli.GetUserByExternalId(loginService.CurrentUser.Id.ToString());
                if (result.Success && result.Data != null)
                {
                    user = result.Data;
                    var user_setting=container.Resolve<IUserSettingSynchronization>();
                    IsFirst = user_setting.IsFirstPassword();
                    oldPasswordComapre = user_setting.GetCurrentUserPasswordPersonalFiles();
                    // For a first password, OldPassword is prefilled with the stored value, and
                    // the setter's notification lets a bound field show it.
                    if (IsFirst)
                        OldPassword = oldPasswordComapre;
                }
            }
        }
        /// <summary>
        /// Holds the stored password that OldPassword must equal unless IsFirst is set.
        /// </summary>
        string oldPasswordComapre = "";

        string oldPassword = "";
        public virtual string OldPassword
        {
            get
            {
                return oldPassword;
            }
            set
            {
                // Assigning the same value again raises no notification.
                if (oldPassword != value)
                {
                    oldPassword = value;
                    OnPropertyChanged("OldPassword");
                }
            }
        }

        string newPassword1 = "";
        public virtual string NewPassword1
        {
            get
            {
                return newPassword1;
            }
            set
            {
                if (newPassword1 != value)
                {
                    newPassword1 = value;
                    // Both names are raised because the two new-password fields are compared with
                    // each other, so a change to either one affects both.
                    OnPropertyChanged("NewPassword1");
                    OnPropertyChanged("NewPassword2");
                }
            }
        }



        string newPassword2 = "";
        public virtual string NewPassword2
        {
            get
            {
                return newPassword2;
            }
            set
            {
                if (newPassword2 != value)
                {
                    newPassword2 = value;
                    OnPropertyChanged("NewPassword1");
                    OnPropertyChanged("NewPassword2");
                }
            }
        }


        bool isFirst;

        public bool IsFirst
        {
            get
            {
                return isFirst;
            }

            set
            {
                if (isFirst != value)
                {
                    isFirst = value;
                    OnPropertyChanged("IsFirst");
                }
            }
        }

        /// <summary>
        /// Any old password is accepted when IsFirst is true. Otherwise the match is exact and
        /// case-sensitive: with "abc" stored, typing "ABC" returns false.
        /// </summary>
        public bool IsValidOldPassword()
        {

            if (!IsFirst)
            {
                if (!OldPassword.Equals(oldPasswordComapre))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Two empty fields count as matching, which is why Save checks for an empty password
        /// separately afterwards.
        /// </summary>
        public bool IsValidPassword()
        {

            if (NewPassword1.Equals(NewPassword2))
                return true;

            return false;
        }


        public ICommand SaveCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property.
                return new RelayCommand(p => Save(), p => CanSave());
            }
        }

        /// <summary>
        /// Checks run in order (Error, matching, non-empty, old password), and the first failure
        /// shows its message and returns false. For example, NewPassword1 "" with NewPassword2 "x"
        /// reports the mismatch, not the empty password.
        /// </summary>
        public bool Save()
        {
            var error = this.Error;
            if (!string.IsNullOrWhiteSpace(error))
            {
                this.showMessageService.ShowError(error);
                return false;
            }
            if (!IsValidPassword())
            {
                this.showMessageService.ShowError("Podane hasła nie są zgodne.");
                return false;
            }
            if (string.IsNullOrEmpty(this.NewPassword1))
            {
                this.showMessageService.ShowError("Hasło nie może być puste.");
                return false;
            }
            if (!IsValidOldPassword())
            {
                this.showMessageService.ShowError("Stare hasło nieprawidłowe.");
                return false;
            }
            try
            {
                // The new password is passed as a SecureString. A false result is turned into an
                // exception so the catch block reports it like any other failure.
                bool result=this.container.Resolve<IUserManager>().ChangePasswordForCurrentUser(NewPassword1.ConvertToSecureString());
                if(!result)
                    throw new Exception("Zmiana hasła zakończyła się niepowodzeniem.\nSpróbuj ponownie.");
                
                var login=this.container.Resolve<IUserSettingSynchronization>().GetCurrentUserMapingData();
                var pers_sett = this.container.Resolve<IPersonalFilesSettings>();
                // When the mapped login equals the connection's login, the admin password in the
                // personal-files settings is replaced. Otherwise, including when no mapping
                // exists, the connection data is reloaded.
                if (login!=null&&connectionManager.GetConnectionLogin(true) == login.Login)
                {
                    pers_sett.SetNewPasswordForAdmin(NewPassword1, false);
                }
                else
                {
                    pers_sett.RealoadConnectionData();
                }
                // Subscribers run before the success message is shown.
                SaveSucceed();
                this.showMessageService.ShowMessage("Zmiana hasła zakończyła się pomyślnie.");
                return true;
            }
            catch (Exception e)
            {
                // Failures from the change, the settings update or OnSaveSucceed handlers go to
                // the exception handler if one was resolved, else they are shown as a warning.
                // Either way, Save returns false.
                if (this.exceptionHandler != null)
                {
                    this.exceptionHandler.HandleException(e);
                }
                else
                {
                    showMessageService.ShowWarning(e.Message);
                }
                return false;
            }
        }




        public string Error
        {
            get
            {
                StringBuilder errors = new StringBuilder();
                return errors.ToString().TrimEnd(new char[] { });
            }
        }

        public bool CanSave()
        {
            return true;
        }

        public event Action OnSaveSucceed;
        void SaveSucceed()
        {
            // The null check avoids an exception when nothing has subscribed.
            if (OnSaveSucceed != null)
            {
                OnSaveSucceed();
            }
        }



        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            // Raised only when a listener is attached; with none, a property change has no effect
            // beyond storing the value.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
        }
    }
}
