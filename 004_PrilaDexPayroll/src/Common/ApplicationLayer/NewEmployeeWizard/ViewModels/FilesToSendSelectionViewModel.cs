/*
 * A view model for choosing PDF documents from a reports folder and then either printing them or
 * sending them to the new employee by e-mail. The protected constructor builds the file list,
 * choosing a company-specific subfolder when it exists and is not empty. The public constructors
 * add either the print mode or the e-mail settings. The e-mail subject and body are loaded from
 * per-user settings with fallbacks, and each later edit is written back to those settings.
 * PrintOrSend routes to printing or mailing according to PrintingMode, and DialogResult closes the
 * dialog as sent or cancelled.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Subjects.Company;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Interop;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.ViewModels
{
    public class FilesToSendSelectionViewModel
    {
        /// <summary>
        /// Starts at the base documents folder and may be narrowed to the company subfolder.
        /// </summary>
        private string folderPath;

        private string companyName;
        private ISettingsSafe settings;
        private ILoginService loginService;
        private bool isInitialized;
        /// <summary>
        /// Stays 0 when there is no logged-in user, which is also the key of the shared default
        /// settings.
        /// </summary>
        private int userId;

        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();
        protected virtual IPrintPdfFilesService printService => this.GetService<IPrintPdfFilesService>();
        public virtual IWin32Window Win32Window { get; set; }

        public virtual IApplicationInfo ApplicationInfo { get; set; }

        public virtual List<FileInfo> AllFiles { get; set; }

        public virtual object FilesToSend { get; set; }

        public virtual bool? DialogResult { get; set; }

        public virtual string EmailText { get; set; }

        public virtual string EmailSubject { get; set; }

        public virtual string EmployeeEmail { get; set; }

        public virtual bool PrintingMode { get; set; }

        protected FilesToSendSelectionViewModel()
        {
            isInitialized = false;
            this.folderPath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Raporty\\Dokumenty - Nowy Pracownik");
            PrintingMode = false;
            AllFiles = new List<FileInfo>();
            FilesToSend = new List<string>();
            FCompany.GetCompanyNameAndShortcut(out companyName, out string shortcut);
            // Strips characters not allowed in file names from the company shortcut so it can be
            // used as a folder name; for example "A/B" becomes "AB".
            Regex rgx = new Regex(string.Format("[{0}]", Regex.Escape(new string(Path.GetInvalidFileNameChars()))), RegexOptions.Compiled);
            string companyShortcut = rgx.Replace(shortcut, "");
            // If the base folder is missing, AllFiles stays empty.
            if (Directory.Exists(this.folderPath))
            {
                var path = Path.Combine(this.folderPath, companyShortcut);
                // The company subfolder is used only if it has at least one entry; otherwise PDFs
                // are listed from the base folder.
                if (Directory.Exists(path) && Directory.EnumerateFileSystemEntries(path).Any())
                {
                    this.folderPath = path;
                }
                // Only PDFs directly in the chosen folder are listed, not those in nested folders.
                foreach (string file in Directory.EnumerateFiles(this.folderPath, "*.pdf", SearchOption.TopDirectoryOnly))
                {
                    AllFiles.Add(new FileInfo(file));
                }
            }
        }

        public FilesToSendSelectionViewModel(bool printDocuments, IApplicationInfo applicationInfo, IWin32Window mainWindow) : this()
        {
            this.PrintingMode = printDocuments;
            isInitialized = true;
        }

        public FilesToSendSelectionViewModel(string email, ISettingsSafe settings, ILoginService loginService,
                                             IApplicationInfo applicationInfo, IWin32Window mainWindow) : this()
        {
            // The flag stays false while the subject and body are assigned below, so the change
            // callbacks do not write these loaded values back to settings.
            isInitialized = false;
            this.EmployeeEmail = email;
            this.settings = settings;
            this.loginService = loginService;
            ApplicationInfo = applicationInfo;
            Win32Window = mainWindow;
            this.userId = loginService?.CurrentUser?.Id ?? 0;
            // Lookup order: the user's own text, then the shared text under id 0, then the
            // resource default. For example, user 5 with no saved text reads id 0, and if that is
            // empty too, NewEmployeeEmailText is used. With no user, only one settings read is
            // made.
            string emailText = settings.GetStringData(this.userId, SettingsType.Payroll_SendEmailText);
            if (this.userId > 0 && string.IsNullOrEmpty(emailText))
            {
                emailText = settings.GetStringData(0, SettingsType.Payroll_SendEmailText);
            }

            if (string.IsNullOrEmpty(emailText))
            {
                emailText = NewEmployeeResources.NewEmployeeEmailText;
            }

            // The subject follows the same three-step fallback as the body.
            string emailTitle = settings.GetStringData(this.userId, SettingsType.Payroll_SendEmailSubject);
            if (this.userId > 0 && string.IsNullOrEmpty(emailTitle))
            {
                emailTitle = settings.GetStringData(0, SettingsType.Payroll_SendEmailSubject);
            }

            if (string.IsNullOrEmpty(emailTitle))
            {
                emailTitle = NewEmployeeResources.NewEmployeeEmailTitle;
            }
            EmailSubject = emailTitle;
            EmailText = emailText;
            isInitialized = true;
        }

        public virtual void OnEmailTextChanged()
        {
            // Edits are saved under the current user's id, or under 0 when no user is logged in.
            if (isInitialized)
            {
                settings.SetStringData(userId, SettingsType.Payroll_SendEmailText, EmailText);
            }
        }

        public virtual void OnEmailSubjectChanged()
        {
            if (isInitialized)
            {
                settings.SetStringData(userId, SettingsType.Payroll_SendEmailSubject, EmailSubject);
            }
        }

        public void PrintOrSend()
        {
            if (PrintingMode)
            {
                Print();
                return;
            }

            SendDocumentsByEmail();
        }

        public bool CanPrintOrSend()
        {
            if (PrintingMode)
            {
                // The selection must be a List<object> with at least one item; otherwise the
                // lifted comparison with null yields false.
                return (FilesToSend as List<object>)?.Count > 0;
            }

            // Sending additionally needs a non-empty recipient address.
            return !string.IsNullOrEmpty(EmployeeEmail) && (FilesToSend as List<object>)?.Count > 0;
        }

        protected void Print()
        {
            // Each selected item is cast to a path string. If no print service is registered,
            // nothing happens.
            this.printService?.PrintFiles((FilesToSend as List<object>)?.Select(x => (string)x).ToList());
        }

        protected void SendDocumentsByEmail()
        {
            // Mailing needs MAPI32.DLL in the system directory; without it an error message is
            // shown and the dialog stays open.
            if (!File.Exists(Environment.SystemDirectory + "\\MAPI32.DLL"))
            {
                this.MessageBoxService.ShowMessage("Nie można wysłać wiadomości e-mail.\r\nZainstaluj program pocztowy Microsoft Outlook.", "Wysyłka dokumentów", MessageButton.OK, MessageIcon.Error);
                return;
            }
            var selectedDocs = (FilesToSend as List<object>)?.Select(x => x as string);
            var selectedDocsArray = selectedDocs.ToArray();
            var hwnd = IntPtr.Zero;
            var subject = EmailSubject;
            var emailText = EmailText;
            var recipients = new RecipientCollection();
            // The address is given the "SMTP:" prefix for the recipient's address field, and the
            // plain address is used as the display name.
            recipients.Add(new Recipient("SMTP:" + EmployeeEmail, EmployeeEmail ?? ""));
            // The MAPI instance is created only for its constructor's effect and is not kept.
            new MAPI(hwnd, selectedDocsArray, subject, emailText, recipients);

            // Setting true closes the dialog as completed.
            DialogResult = true;
        }

        public void CloseWindow()
        {
            // Setting false closes the dialog as cancelled, without printing or sending.
            DialogResult = false;
        }
    }
}
