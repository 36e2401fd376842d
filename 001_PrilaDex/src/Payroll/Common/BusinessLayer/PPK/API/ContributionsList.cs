namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    /// <summary>
    /// Contributions sent together for one month.
    /// </summary>
    public class ContributionsList
    {
        public Contribution[] Contributions { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
