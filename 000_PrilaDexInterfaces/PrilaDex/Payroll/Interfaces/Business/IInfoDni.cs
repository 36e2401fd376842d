namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Day counts of an employee's calendar over a period.
    /// </summary>
    public interface IInfoDni
    {
        int Robocze { get; }

        int Wolne { get; }

        int RoboczeBezNieob { get; }

        int WolneBezNieob { get; }

        int WolneOrazNieob { get; }
    }
}
