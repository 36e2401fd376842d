namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A length of service in years, months and days, kept as text "years/months/days".
    /// </summary>
    public struct LmdPeriod
    {
        public LmdPeriod(int years, int months, int days)
        {
            Years = years;
            Months = months;
            Days = days;
        }

        public int Years { get; }

        public int Months { get; }

        public int Days { get; }

        /// <summary>
        /// Reads "years/months/days"; a missing or unreadable part counts as 0.
        /// </summary>
        public static LmdPeriod Parse(string text)
        {
            var parts = (text ?? string.Empty).Split('/');
            int Part(int i) => i < parts.Length && int.TryParse(parts[i].Trim(), out var n) ? n : 0;
            return new LmdPeriod(Part(0), Part(1), Part(2));
        }

        public override string ToString() => $"{Years}/{Months}/{Days}";
    }
}
