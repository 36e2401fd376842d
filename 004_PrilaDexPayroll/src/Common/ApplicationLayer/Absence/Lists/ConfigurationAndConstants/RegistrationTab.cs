namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ConfigurationAndConstants
{
    /// <summary>
    /// Tab the registration window opens on; the numbers follow
    /// AbsenceRegistrationEnums.AbsenceType.
    /// </summary>
    public static class RegistrationTab
    {
        public const int IllnessRegisterTab = 1;
        public const int HolidaysRegisterTab = 2;
        public const int ParenthoodRegisterTab = 3;
        public const int OthersRegisterTab = 4;
        public const int AllTypeRegisterTab = 5;
    }
}
