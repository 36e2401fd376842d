/*
 * A per-employee row of PPK payments to send: the employee's ID_KADRY, first and last name, PESEL
 * and four Wplata amounts.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IContributionsToSendSummaryBase
    {
        int ID_KADRY { get; set; }

        string Imie { get; set; }

        string Nazwisko { get; set; }

        string PESEL { get; set; }

        double Wplata_WPL_Dod_Firma { get; set; }

        double Wplata_WPL_Dod_Prac { get; set; }

        double Wplata_WPL_Podst_Firma { get; set; }

        double Wplata_WPL_Podst_Prac { get; set; }
    }
}
