/*
 * Holds one set of Z-06 figures as plain settable properties with no logic. Z06Total pairs an
 * instance with its report header, and Z06EmployeeData inherits it to carry the same figures per
 * employee. Most values are double, one count is int and one is nullable, so only that nullable
 * field can tell a missing value apart from zero. No property is computed from another, so totals
 * and their breakdowns stay consistent only if the code filling them keeps them so.
 */
using PrilaDex.Payroll.GUS.Interfaces;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z06MainData : IZ06MainData
    {
        /// <summary>
        /// Stored as double like the headcount-style figures below, so fractional values fit; an
        /// unset property reads as 0.
        /// </summary>
        public double PrzecietnaLiczbaZatrudnionychOgolem { get; set; }
        public double WynagrodzenieBruttoOgolem { get; set; }
        /// <summary>
        /// OsobyUczaceSie and its Wynagrodzenie companion sit next to the overall totals, but
        /// nothing here links either of them to those totals.
        /// </summary>
        public double OsobyUczaceSie { get; set; }
        public double OsobyUczaceSieWynagrodzenie { get; set; }
        public double SkladkiNaUbezpieczeniaemerytalneRentoweChorobowe { get; set; }
        /// <summary>
        /// This is the only int property, so it holds whole numbers only, and assigning a double to
        /// it needs an explicit cast.
        /// </summary>
        public int LiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku { get; set; }

        /// <summary>
        /// The three WynagrodzenieOsobowe amounts are independent, and the class does not add them
        /// into WynagrodzenieBruttoOgolem or any other field.
        /// </summary>
        public double WynagrodzenieOsobowe { get; set; }
        public double WynagrodzenieOsoboweZaNadgodziny { get; set; }
        public double WynagrodzenieOsobowePracownikObcy { get; set; }

        public double WynagrodzenieRoczneDodatkoweWBudzetowce { get; set; }
        public double WynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy { get; set; }
        public double WynagrodzenieZUmowyZleceniaLubUmowyODzielo { get; set; }
        public double Honoraria { get; set; }
        public double HonorariaWynikajaceZUmowyOPrace { get; set; }
        /// <summary>
        /// Nullable, unlike the double hour fields around it: null marks a value that was not
        /// supplied, which the plain fields cannot express because they default to 0.
        /// </summary>
        public double? CzasFaktyczniePrzepracowanyOgolem { get; set; }
        public double CzasFaktyczniePrzepracowanyGodzinyNadliczbowe { get; set; }
        public double CzasNieprzepracowanyOgolem { get; set; }
        public double CzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy { get; set; }
        /// <summary>
        /// From this property to the end, each figure is followed directly by a twin ending in
        /// Kobiety or TylkoKobiety. The twins are separate properties, so code that fills, copies
        /// or sums the data must handle both halves.
        /// </summary>
        public double LiczbaPracujacyOgolem { get; set; }
        public double LiczbaPracujacyOgolemTylkoKobiety { get; set; }
        public double PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy { get; set; }
        public double PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety { get; set; }
        /// <summary>
        /// The Pelnozatrudnieni and Niepelnozatrudnieni counts each have a NaUmowyOkresowe pair,
        /// and nothing here keeps that subset at or below its parent count.
        /// </summary>
        public double PracownicyPelnozatrudnieni { get; set; }
        public double PracownicyPelnozatrudnieniKobiety { get; set; }
        public double PelnozatrudnieniNaUmowyOkresowe { get; set; }
        public double PelnozatrudnieniNaUmowyOkresoweKobiety { get; set; }
        public double PracownicyNiepelnozatrudnieni { get; set; }
        public double PracownicyNiepelnozatrudnieniKobiety { get; set; }
        public double NiepelnozatrudnieniNaUmowyOkresowe { get; set; }
        public double NiepelnozatrudnieniNaUmowyOkresoweKobiety { get; set; }
        public double WlascicieleWspolwlasciciele { get; set; }
        public double WlascicieleWspolwlascicieleKobiety { get; set; }
        public double PracujacyWPorzeNocnej { get; set; }
        public double PracujacyWPorzeNocnejKobiety { get; set; }
        public double PracownicyNiepelnosprawni { get; set; }
        public double PracownicyNiepelnosprawniKobiety { get; set; }
        public double Cudzoziemcy { get; set; }
        public double CudzoziemcyKobiety { get; set; }
        public double EmeryciRenciści { get; set; }
        public double EmeryciRenciściKobiety { get; set; }
        public double PelnozatrudnieniNaKoniecPoprzedniegoRoku { get; set; }
        public double PelnozatrudnieniNaKoniecPoprzedniegoRokuKobiety { get; set; }
        public double PelnozatrudnieniPrzyjeciWCiaguRoku { get; set; }
        public double PelnozatrudnieniPrzyjeciWCiaguRokuKobiety { get; set; }
        /// <summary>
        /// The LiczbaZatrudnionychPoRazPierwszy pair is followed by four
        /// ZatrudnieniPoRazPierwszyAbsolwenci breakdown pairs, and the class does not sum those
        /// breakdowns into the total.
        /// </summary>
        public double LiczbaZatrudnionychPoRazPierwszyOgolem { get; set; }
        public double LiczbaZatrudnionychPoRazPierwszyTylkoKobiety { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych { get; set; }
        public double ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety { get; set; }
        public double LiczbaZatrudnionychPoprzednioPracującychOgolem { get; set; }
        public double LiczbaZatrudnionychPoprzednioPracującychTylkoKobiety { get; set; }
        public double LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem { get; set; }
        public double LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety { get; set; }
        public double ZatrudnieniPowracajacyZUrlopowWychowawczych { get; set; }
        public double ZatrudnieniPowracajacyZUrlopowWychowawczychKobiety { get; set; }
        public double ZatrudnieniPozostali { get; set; }
        public double ZatrudnieniPozostaliKobiety { get; set; }
        /// <summary>
        /// ZwolnieniWCiaguRoku is stored apart from the reason pairs that follow it. Adding a new
        /// reason means adding both the field and its Kobiety twin.
        /// </summary>
        public double ZwolnieniWCiaguRoku { get; set; }
        public double ZwolnieniWCiaguRokuKobiety { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika { get; set; }
        public double ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety { get; set; }
        public double ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy { get; set; }
        public double ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety { get; set; }
        public double ZwolnieniWCiaguRokuEmerytura { get; set; }
        public double ZwolnieniWCiaguRokuEmeryturaKobiety { get; set; }
        public double ZwolnieniWCiaguRokuPorozumienieStron { get; set; }
        public double ZwolnieniWCiaguRokuPorozumienieStronKobiety { get; set; }
        public double RozpoczecieUrlopuWychowawczegoWCiaguRoku { get; set; }
        public double RozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety { get; set; }
        public double ZwolnieniWCiaguRokuKoniecUmowy { get; set; }
        public double ZwolnieniWCiaguRokuKoniecUmowyKobiety { get; set; }
        public double ZwolnieniWCiaguRokuInnePrzyczyny { get; set; }
        public double ZwolnieniWCiaguRokuInnePrzyczynyKobiety { get; set; }
        /// <summary>
        /// The EtatNiepelnyNaPelny and EtatPelnyNaNiepelny pairs close the class, and as with every
        /// pair, the Kobiety value is set independently of the overall figure.
        /// </summary>
        public double ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny { get; set; }
        public double ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety { get; set; }
        public double ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny { get; set; }
        public double ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety { get; set; }
    }
}
