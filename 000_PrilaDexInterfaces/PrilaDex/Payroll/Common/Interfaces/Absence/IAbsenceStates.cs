namespace PrilaDex.Payroll.Common.Interfaces.Absence
{
    /// <summary>
    /// One stored state of an event instance; Value holds the data as text.
    /// </summary>
    public interface IAbsenceStates
    {
        int? TypeEvent { get; set; }

        string Value { get; set; }
    }
}
