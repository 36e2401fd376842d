namespace PrilaDex.Payroll.Absences.Definitions
{
    /// <summary>
    /// Calendar absence subtypes that the HR service link adds itself; 0 stands for none.
    /// </summary>
    public enum ExtraAbsence
    {
        Overtime_to_be_paid_out_using_time = 1,
        Reserve_domestic = 2,
        Not_included_in_overtime_and_nightwork = 3,
        Annual_leave = 4,
        Paid_leave = 5,
    }
}
