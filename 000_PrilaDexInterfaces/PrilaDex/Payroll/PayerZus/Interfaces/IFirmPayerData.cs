/*
 * A payer's record: its ID_Platnik id, short and full name, NIP, REGON and PESEL numbers, a
 * person's first name and surname, and PayerType.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    public interface IFirmPayerData
    {
        int ID_Platnik { get; set; }

        string ShortName { get; set; }

        string Name { get; set; }

        string NIP { get; set; }

        string REGON { get; set; }

        string PESEL { get; set; }

        string FirstName { get; set; }

        string Surname { get; set; }

        string PayerType { get; set; }
    }
}
