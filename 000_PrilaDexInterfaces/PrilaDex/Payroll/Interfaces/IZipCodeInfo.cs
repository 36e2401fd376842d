namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// What a postal code stands for: post office, place, commune, county and voivodeship.
    /// </summary>
    public interface IZipCodeInfo
    {
        string Poczta { get; }

        string Miejscowosc { get; }

        string Gmina { get; }

        string Powiat { get; }

        string Wojewodztwo { get; }
    }
}
