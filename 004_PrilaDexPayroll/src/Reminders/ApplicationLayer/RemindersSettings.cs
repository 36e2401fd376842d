/*
 * Turns stored settings into on/off flags for reminder features. Most flags call Settings.Get_X
 * for the current user's id and pass, as its last argument, the result of the same call for id 0
 * with a literal. A bit or a whole value of the result is then tested. LoginService.CurrentUser
 * must be set before those flags are read.
 */
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class RemindersSettings : IRemindersSettings
    {
        /// <summary>
        /// Fields are set once in the constructor and only read afterwards.
        /// </summary>
        private ISettings Settings;

        private ILoginService LoginService;

        private IFunctionActivator FunctionActivator;

        public RemindersSettings( ISettings settings, ILoginService loginService, IFunctionActivator functionActivator)
        {
            this.Settings = settings;
            this.LoginService = loginService;
            this.FunctionActivator = functionActivator;
        }

        //A	Przypomnienia o terminach
        public bool IsWindowsReminderActive
        {
            get
            {
                // Tests bit 1: a result of 3 gives true, 2 gives false.
                return (Settings.Get_X(LoginService.CurrentUser.Id, SettingsType.A182, Settings.Get_X(0, SettingsType.A182, 1)) & 1) > 0;
            }
        }

        //A	Okresowa kontrola badań
        public bool IsMedExaminationInitPeriodicActive
        {
            get
            {
                // Shares setting A176 with the next flag; this one tests bit 1 with literal 1, the
                // next one tests bit 2 with literal 2, so a stored 3 turns on both.
                return (Settings.Get_X(LoginService.CurrentUser.Id, SettingsType.A176, Settings.Get_X(0, SettingsType.A176, 1)) & 1) > 0;
            }
        }

        public bool IsMedExaminationControlActive
        {
            get
            {
                return (Settings.Get_X(LoginService.CurrentUser.Id, SettingsType.A176, Settings.Get_X(0, SettingsType.A176, 2)) & 2) > 0;
            }
        }

        //A	Stosowanie umów o pracę (protokolarnego zakoczenia okresu próbnego)
        public bool IsWorkAgreementActive
        {
            get
            {
                //Firma powinna mieć ustawione przypomnienia o końcu próbnego na TAK
                return ((Settings.Get_X(0, SettingsType.A180, 1) & 2) == 2);
            }
        }

        //Uzytkownik powinien mieć ustawione przypomnienia o końcu próbnego na TAK
        public bool IsUserWorkAgreementActive
        {
            get
            {
                // Compares the whole value with 1 rather than testing a bit, so 1 gives true and 3
                // gives false.
                return (Settings.Get_X(LoginService.CurrentUser.Id, SettingsType.A183, Settings.Get_X(0, SettingsType.A183, 0)) == 1);
            }
        }

        public bool IsRemindersForImplementationActive
        {
            get
            {
                // Always true, whatever is stored in the settings.
                return true;
            }
        }
    }
}
