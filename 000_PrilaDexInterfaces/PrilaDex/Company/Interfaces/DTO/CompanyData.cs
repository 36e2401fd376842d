namespace PrilaDex.Company.Interfaces.DTO
{
    /// <summary>
    /// Identification data of the company.
    /// </summary>
    public class CompanyData
    {
        public string ShortName { get; set; }

        public string Nip { get; set; }

        public string Regon { get; set; }

        public string Pesel { get; set; }
    }
}
