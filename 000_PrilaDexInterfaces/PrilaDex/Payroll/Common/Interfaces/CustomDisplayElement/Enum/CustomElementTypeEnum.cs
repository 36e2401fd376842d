/*
 * Kinds of list that custom display elements belong to; PERSONAL_DATA and Content are aliases
 * sharing PanelPracownika's value, so all three compare equal.
 */
namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum
{
    public enum CustomElementTypeEnum
    {
        PanelPracownika,
        PERSONAL_DATA = PanelPracownika,
        Content = PanelPracownika,
        AbsenceRegister,
        ABSENCES_NCD_DISPLAY,
        CustomHeader,
    }
}
