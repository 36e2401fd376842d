using System.Resources;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources.AccessQuery
{
    /// <summary>
    /// Query texts for a payer database in an Access file, by the same names as SQLQuery.
    /// </summary>
    public static class AccessQuery
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(AccessQuery).FullName, typeof(AccessQuery).Assembly);
    }
}
