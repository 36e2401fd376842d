/*
 * Figures of the DG-1 statement, which IDG1Report.GetData returns for the company; all are
 * settable, and the two nullable ones can carry no value.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IDG1Data
    {
        double PracujacyWOsobachWMiesSpraw { get; set; }

        double PrzecietnaLiczbaZatrWMiesSpraw { get; set; }

        double PrzecietnaLiczbaZatrOdPoczRoku { get; set; }

        double? CzasPrzepracowanyWTysGodzOdPoczRoku { get; set; }

        double WynagrodzenieBruttoWTysZlWMiesSpraw { get; set; }

        double WynagrodzenieBruttoWTysZlOdPoczRoku { get; set; }

        double? SkladkiNaUbezpEmerRentChorOdPoczRoku { get; set; }
    }
}
