namespace Lorvomex.Common.Subjects.Company
{
    /// <summary>
    /// The company (subject) the program works on.
    /// </summary>
    public class Company
    {
        public string NIP { get; set; }

        public string REGON { get; set; }

        public string Name { get; set; }

        public string Shortcut { get; set; }
    }
}
