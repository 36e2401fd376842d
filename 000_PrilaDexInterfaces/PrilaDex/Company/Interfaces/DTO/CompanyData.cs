namespace PrilaDex.Company.Interfaces.DTO
{
    /// <summary>
    /// Identification data of the company.
    /// </summary>
    public class CompanyData
    {
        public string Name { get; set; }

        public string ShortName { get; set; }

        public string Nip { get; set; }

        public string Regon { get; set; }

        /// <summary>
        /// The owner's PESEL, for a company run by a natural person.
        /// </summary>
        public string Pesel { get; set; }
    }
}
