namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    /// <summary>
    /// kod event handlera zmiany tytułu okna
    /// </summary>
    public delegate void TitleEventHandler(string title);
}
