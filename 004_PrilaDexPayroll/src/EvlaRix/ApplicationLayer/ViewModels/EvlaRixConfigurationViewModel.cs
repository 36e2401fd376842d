/*
 * Dialog view model that registers a new remote instance. It derives a lowercase alias from the
 * company name, checks server availability when the view loads, validates the alias and e-mail,
 * and on Send saves settings and asks the service to create the instance. Work runs on Task.Run
 * threads, and message boxes are marshalled to the UI dispatcher. The firstLoad flag ties the
 * constructor, alias validation and server selection together: the first alias validation only
 * clears it, and after that each server change reruns the availability check. DialogResult reports
 * success or failure to the view.
 */
#region usings
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;

#endregion

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class EvlaRixConfigurationViewModel : IDisposable
    {
        #region service
        protected ISettingsSafe iSettingsSafe;
        protected IHRsysService iEvlaRixService;
        protected IApplicationInfo iApplicationInfo;
        protected IHelpOnline iHelpOnline;
        protected IKDApplicationInfo kDApplicationInfo;
        #endregion

        #region ctor
        public EvlaRixConfigurationViewModel(IKDApplicationInfo kDApplicationInfo, IApplicationInfo iApplicationInfo, ISettingsSafe iSettingsSafe, IHRsysService iEvlaRixService, CompanyData companyData, IHelpOnline iHelpOnline)
        {
            // CanSend starts false. Only a successful availability check in OnControlLoaded
            // enables sending.
            HasErrors = true;
            WaitShow = false;
            CanSend = false; 
            WaitShowMessage = string.Empty;
            // Must be set before SetParameters below, because that method truncates the derived
            // alias to this length.
            MaxLengthAlias = 32;
            this.iSettingsSafe = iSettingsSafe;
            this.iEvlaRixService = iEvlaRixService;
            this.iApplicationInfo = iApplicationInfo;
            this.iHelpOnline = iHelpOnline;
            this.kDApplicationInfo = kDApplicationInfo;
            // firstLoad lets the first alias validation pass silently. It also suppresses the
            // server-change handler while the initial SelectedServer is assigned below.
            firstLoad = true;

            regexAliasInvalidCharactersNumerOnFirstPlace = new Regex(regexAliasInvalidCharsNumerOnFirstPlace);
            regexAliasInvalidCharacters = new Regex(regexAliasInvalidChars);

            // Item1 is the label shown to the user. Item2 is the numeric ServerType as text, and
            // that text is what gets saved to settings.
            Servers = new System.Collections.ObjectModel.ObservableCollection<Tuple<string, string>>();
            ServerChooseVisible = kDApplicationInfo.IsDomainSage;
            // When the chooser is visible, three servers are offered and the paid one is
            // preselected. Otherwise the list holds only the paid entry.
            if (ServerChooseVisible)
            {
                Servers.Add(new Tuple<string, string>("Sage Cloud - Płatny", ((int)ServerType.Paid).ToString()));
                Servers.Add(new Tuple<string, string>("Testowy HRPORT", ((int)ServerType.Test).ToString()));
                Servers.Add(new Tuple<string, string>("Staging", ((int)ServerType.Staging).ToString()));

                SelectedServer = Servers.SingleOrDefault(x => string.Equals(x.Item2, ((int)ServerType.Paid).ToString()));
            }
            else
            {
                Servers.Add(new Tuple<string, string>("Sage Cloud - Płatny", ((int)ServerType.Paid).ToString()));

                SelectedServer = Servers.FirstOrDefault();
            }

            // The company name serves both as the display name and as the seed for the alias.
            SetParameters(companyData.Name, companyData.Nip, companyData.Name);
        }
        #endregion

        #region prop
        public virtual bool WaitShow { get; set; }
        public virtual string WaitShowMessage { get; set; }
        public virtual bool CanSend { get; set; }
        public virtual string CompanyName { get; set; }
        public virtual string CompanyNip { get; set; }
        public virtual Tuple<string, string> SelectedServer { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<Tuple<string, string>> Servers { get; set; }

        private int _maxLengthAlias;
        public virtual int MaxLengthAlias
        {
            get { return _maxLengthAlias; }
            set { _maxLengthAlias = value; }
        }

        [ValidationByProperty]
        public virtual string Alias { get; set; }
        public virtual string AliasError { get; set; }
        [ValidationByProperty]
        public virtual string Email { get; set; }
        public virtual string EmailError { get; set; }

        public virtual bool HasErrors { get; set; } = false;
        public virtual Action<bool> ForceShowErrors { get; set;  }

        /// <summary>
        /// Returns null here; the POCO-generated subclass supplies the message box service at run
        /// time.
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService { get { return null; } }

        public virtual bool? DialogResult { get; set; }

        private bool firstLoad { get; set; }

        public virtual bool ServerChooseVisible { get; set; }

        #endregion
        #region method
        private void SetParameters(string companyName, string nip, string alias)
        {
            CompanyName = companyName;
            // The NIP passes through Diactrics.ReplaceDiacritics with a pattern that allows
            // letters, digits, dot and underscore. Send later passes this value to the service.
            CompanyNip = Diactrics.ReplaceDiacritics(nip, true, "-", @"[^a-zA-Z0-9._]");

            if (!string.IsNullOrEmpty(alias))
            {
                // Lowercases the name, strips everything before the first a-z letter, then applies
                // ReplaceDiacritics with the alias pattern; for example, 123 Firma becomes firma.
                // Truncation keeps the first MaxLengthAlias characters, so a 40-character result
                // is cut to 32.
                var aliasNormalized = Diactrics.ReplaceDiacritics(Regex.Replace(alias.ToLower(), @"^[^a-z]*\s*", string.Empty), true, "-", regexAliasInvalidChars);
                Alias = aliasNormalized.Length <= MaxLengthAlias ? aliasNormalized : aliasNormalized.Substring(0, MaxLengthAlias);
            }                
            else
            {
                // A null or empty name is stored unchanged.
                Alias = alias;
            }
                
        }

        /// <summary>
        /// Called from worker threads, so the message box is shown synchronously through the
        /// application dispatcher. The calling task waits until the user closes the box.
        /// </summary>
        private void ShowMessage(string error, MessageIcon messageIcon = MessageIcon.Error)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                this.MessageBoxService.ShowMessage(error, iApplicationInfo.ProductName, MessageButton.OK, messageIcon);
            })); 
        }
        #endregion

        #region command
        public void Send()
        {
            // WaitShow doubles as a busy flag, so a Send that arrives during a running request or
            // availability check does nothing.
            if (WaitShow)
            {
                return;
            }

            // Short-circuit: when the e-mail check fails, the alias is not validated on this call.
            if (!emailValidation() || !aliasValidation())
            {
                return;
            }

            WaitShow = true;
            WaitShowMessage = string.Empty;
            Task.Run(() =>
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The alias is saved before the service call and cleared again on every failure
                // path, so a failed attempt leaves no stored alias.
                iSettingsSafe.SetStringData(0, SettingsType.HSysAlias, Alias, true);
                var response = iEvlaRixService.CreateNewInstanceAsync(Email, CompanyNip);
                // Result blocks this worker until the request finishes. A thrown exception
                // surfaces here wrapped in an AggregateException and sends control to the faulted
                // continuation.
                if (response.Result.StatusCode == 200)
                {
                    iEvlaRixService.StartSynchronizeInitializeData();
                    ShowMessage("Program rozpoczął przygotowanie danych Twojej firmy w Sage HRcloud.\n" + 
                                "Aby sprawdzić, czy status firmy zmienił się na „Aktywny” kliknij przycisk „Odśwież status”.", MessageIcon.Information);

                    // The chosen server is persisted only after a successful creation.
                    if (SelectedServer != null && !string.IsNullOrEmpty(SelectedServer.Item2))
                    {
                        iSettingsSafe.SetStringData(0, SettingsType.EvlaRixServer, SelectedServer.Item2, true);
                    }

                    // WaitShow is not reset on this path, so any later Send returns early.
                    DialogResult = true;
                }
                else
                {
                    iSettingsSafe.SetStringData(0, SettingsType.HSysAlias, string.Empty, true);
                    ShowMessage(string.Format("Wystapił błąd podczas tworzenia nowej instancji aplikacji: {0}.", response.Status), MessageIcon.Error);
                    DialogResult = false;
                }
            })
            .ContinueWith(t =>
            {
                // Runs only when the task faulted. Task.Run wraps in an AggregateException the
                // AggregateException that Result threw, so the API error sits one or two levels
                // down. Both levels are checked before the generic message is used.
                iSettingsSafe.SetStringData(0, SettingsType.HSysAlias, string.Empty, true);
                var messageError = string.Empty;
                var exAPI = t.Exception.InnerException as APIRequestException;
                if (exAPI != null)
                {
                    messageError = exAPI.APIErrorMessage;
                }
                else if ((t.Exception.InnerException.InnerException as APIRequestException) != null)
                {
                    messageError = (t.Exception.InnerException.InnerException as APIRequestException).APIErrorMessage;
                }

                ShowMessage(!string.IsNullOrEmpty(messageError) ? messageError : "Wystapił błąd podczas tworzenia nowej instancji aplikacji.", MessageIcon.Error);
                WaitShow = false;
                DialogResult = false;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public void OnControlLoaded(object sender)
        {
            // The busy indicator and its message stay on until the check finishes or faults.
            WaitShow = true;
            WaitShowMessage = "Sprawdzanie dostępności serwera";
            var userControl = sender as UserControl;
            if (userControl != null)
            {
                // The help topic is bound only when the sender is a UserControl. Calls from
                // OnSelectedServerChanged pass a plain object and skip this step.
                iHelpOnline.SetHelpID(userControl, 139220);
            }
            Task.Run(async () =>
            {
                // The selected server is saved before the availability check, so each rerun after
                // a server change records the new choice first.
                if (SelectedServer != null && !string.IsNullOrEmpty(SelectedServer.Item2))
                {
                    iSettingsSafe.SetStringData(0, SettingsType.EvlaRixServer, SelectedServer.Item2, true);
                }
                if (!await iEvlaRixService.IsConnectionServerAvailableAsync())
                {
                    ShowMessage(EvlaRixResources.ConnectionError, MessageIcon.Error);
                    // With a chooser, the user can pick another server, so only sending is
                    // disabled. Without one, the dialog result becomes false.
                    if (ServerChooseVisible)
                    {
                        CanSend = false;
                    }
                    else
                    {
                        DialogResult = false;
                    }

                }
                else
                {
                    CanSend = true;
                }
                WaitShow = false;
            })
            .ContinueWith(t=> 
            {
                // Same two-level exception unwrapping as in Send. Every fault path then disables
                // sending or fails the dialog exactly as the unavailable case does; only the
                // message text differs.
                var messageError = string.Empty;
                var exAPI = t.Exception.InnerException as APIRequestException;
                if (exAPI != null)
                {
                    messageError = exAPI.APIErrorMessage;
                }
                else if ((t.Exception.InnerException.InnerException as APIRequestException) != null)
                {
                    messageError = (t.Exception.InnerException.InnerException as APIRequestException).APIErrorMessage;
                }

                if (!string.IsNullOrEmpty(messageError))
                {
                    ShowMessage(messageError, MessageIcon.Error);
                    if (ServerChooseVisible)
                    {
                        CanSend = false;
                    }
                    else
                    {
                        DialogResult = false;
                    }                    
                }
                else
                {
                    ShowMessage(EvlaRixResources.ConnectionError, MessageIcon.Error);
                    if (ServerChooseVisible)
                    {
                        CanSend = false;
                    }
                    else
                    {
                        DialogResult = false;
                    }
                }

                WaitShow = false;
            }, TaskContinuationOptions.OnlyOnFaulted);            
        }        
        #endregion
        #region validation
        protected void OnAliasChanged()
        {
            aliasValidation();
        }

        protected void OnSelectedServerChanged()
        {
            // POCO calls this after SelectedServer changes. While firstLoad is still set, as
            // during construction, no check runs; after that, each change repeats the availability
            // check.
            if (firstLoad != true)
            {
                OnControlLoaded(new object());
            }
        }

        private bool emailValidation()
        {
            var isValidation = true;
            // Empty input and malformed input get different messages, and the result decides
            // whether Send proceeds.
            if (string.IsNullOrEmpty(Email))
            {
                EmailError = "Wprowadź adres e-mail.";
                isValidation = false;
            }
            else
            {
                isValidation = Email.isValidEmail();
                EmailError = isValidation ? string.Empty : "Błędny adres e-mail.";
            }

            // Raising the change for Email makes the bound view re-query its error state.
            // ForceShowErrors must already be assigned by the view when this runs.
            this.RaisePropertyChanged(x => x.Email);

            ForceShowErrors(true);
            return isValidation;
        }
        private Regex regexAliasInvalidCharactersNumerOnFirstPlace;
        private Regex regexAliasInvalidCharacters;

        /// <summary>
        /// Any character outside lowercase letters, digits and hyphen is invalid.
        /// </summary>
        private const string regexAliasInvalidChars = @"[^a-z0-9-]";
        /// <summary>
        /// Matches when the first character is not a lowercase letter.
        /// </summary>
        private const string regexAliasInvalidCharsNumerOnFirstPlace = @"^[^a-z]";

        private bool aliasValidation()
        {
            // The first call only clears firstLoad and accepts the alias, for example a call
            // triggered by the alias assigned in SetParameters.
            if (firstLoad)
            {
                firstLoad = false;
                return true;
            }
            var isValidation = true;

            if (string.IsNullOrEmpty(Alias))
            {
                AliasError = "Wprowadź poprawną nazwę.";
                isValidation = false;
            }
            else
            {
                // The start rule is checked first and the character rule only if it passes, so one
                // message appears at a time. For example, 1abc fails the start rule, ab_c fails
                // the character rule, and my-firm2 passes both.
                AliasError = regexAliasInvalidCharactersNumerOnFirstPlace.IsMatch(Alias) ? "Alias musi zaczynać się od małych liter." : string.Empty;
                if (string.IsNullOrEmpty(AliasError))
                {
                    AliasError = regexAliasInvalidCharacters.IsMatch(Alias) ? "Alias zawiera niedozwolone znaki." : string.Empty;
                }
                isValidation = string.IsNullOrEmpty(AliasError);
            }

            this.RaisePropertyChanged(x => x.Alias);

            ForceShowErrors(true);
            return isValidation;
        }

        #endregion

        #region dispose

        private bool disposedValue = false; // To detect redundant calls
        /// <summary>
        /// Holds no resources; it only records that disposal ran.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

}
