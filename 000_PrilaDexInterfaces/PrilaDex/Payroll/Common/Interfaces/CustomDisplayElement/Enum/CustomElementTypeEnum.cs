namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum
{
    public enum CustomElementTypeEnum
    {
        PanelPracownika,
        AbsenceRegister,
        PERSONAL_DATA,
        ABSENCES_NCD_DISPLAY,
        CustomHeader,
        Content,
    }
}
