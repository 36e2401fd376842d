/*
 * Declares the vocabulary and contract for a page-based wizard that records a new or existing
 * employee. Initialize takes an employee id, an existing-employee flag and InitDates. Each page,
 * named by its title string, is then populated, reloaded for a compId and attrId, and saved. The
 * internal enums hold contract-type codes and the event ids for employment and contract events,
 * and HrDataName names the HR data fields.
 */
using System.ComponentModel;
using PrilaDex.Payroll.Interfaces.Business;
using static PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.EmployeeEventsEnums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public delegate bool EmpEventHandler(int empId);

    /// <summary>
    /// Because the class is internal, its enums are visible only within this assembly even though
    /// they are declared public; this file imports them with using static.
    /// </summary>
    internal static class EmployeeEventsEnums
    {
        /// <summary>
        /// None is 0, so an unset value means no contract type; the other members run from 1 to 7.
        /// </summary>
        public enum GUSContractType
        {
            [Description("brak")]
            None = 0,
            [Description("czas nieokreślony")]
            IndefinitePeriod = 1,
            [Description("czas określony")]
            FixedTerm = 2,
            [Description("zastępstwo")]
            Replacement = 3,
            [Description("okres próbny")]
            TrialPeriod = 4,
            [Description("praca tymczasowa")]
            TemporaryJob = 5,
            [Description("staż")]
            Training = 6,
            [Description("nauka zawodu")]
            Apprenticeship = 7
        }

        /// <summary>
        /// Every value is explicit, so reordering the members changes nothing. Each hourly-rate
        /// member has no arithmetic link to its base: 13 pairs with 59, 36 with 60 and 1 with 62,
        /// so mapping between them needs an explicit table. No member sits at 0.
        /// </summary>
        public enum WorkTypeEventId
        {
            [Description("Przyjęcie do pracy na czas nieokreślony")]
            IndefinitePeriod = 13,
            [Description("Przyjęcie do pracy na czas nieokreślony - stawka godzinowa")]
            IndefinitePeriodHourlyRate = 59,
            [Description("Przyjęcie do pracy na czas określony")]
            FixedTerm = 36,
            [Description("Przyjęcie do pracy na czas określony - stawka godzinowa")]
            FixedTermHourlyRate = 60,
            [Description("Przyjęcie do pracy na okres próbny")]
            TrialPeriod = 1,
            [Description("Przyjęcie do pracy na okres próbny - stawka godzinowa")]
            TrialPeriodHourlyRate = 62
        }

        /// <summary>
        /// As above, the values are explicit: 14 pairs with 67 and 38 with 68, EndWorkAgreement
        /// (40) has no hourly twin, and 0 is not a member.
        /// </summary>
        public enum WorkAgreementEventId
        {
            [Description("Umowa o pracę")]
            WorkAgreement = 14,
            [Description("Umowa o pracę - stawka godzinowa")]
            WorkAgreementHourlyRate = 67,
            [Description("Umowa o pracę na czas określony")]
            WorkAgreementFixedTerm = 38,
            [Description("Umowa o pracę na czas określony - stawka godzinowa")]
            WorkAgreementFixedTermHourlyRate = 68,
            [Description("Zakończenie umowy o pracę")]
            EndWorkAgreement = 40
        }
    }

    /// <summary>
    /// The members take the values 0 to 3 in order, so LastEmployment is the default value.
    /// </summary>
    public enum FirstPosibleDateSource
    {
        LastEmployment,
        FirstPossibleOperation,
        TemplateEmpFired,
        ZzaZuaClosed
    }

    /// <summary>
    /// Values come from position alone, so inserting a member shifts every later one. The three
    /// address blocks list the same ten fields in the same order, so each Zameldowania field is
    /// exactly 10 above its Tymczasowy counterpart; for example, KodPocztowyZameldowania minus
    /// KodPocztowyTymczasowy is 10.
    /// </summary>
    public enum HrDataName
    {
        Imie,
        DrugieImie,
        Nazwisko,
        Pesel,
        NazwiskoRodowe,
        TelefonPrywatny,
        EmailPrywatny,
        DataUrodzenia,
        Plec,
        Obywatelstwo,
        DokumentRodzaj,
        DokumentNr,
        KartaPobytu,
        Rezydent,
        ZezwolenieNaPraceNr,
        ZezwolenieNaPraceData,
        KodPocztowyTymczasowy,
        PocztaTymczasowy,
        MiejscowoscTymczasowy,
        GminaTymczasowy,
        PowiatTymczasowy,
        WojewodztwoTymczasowy,
        KrajTymczasowy,
        UlicaTymczasowy,
        NrDomuTymczasowy,
        NrMieszkaniaTymczasowy,
        KodPocztowyZameldowania,
        PocztaZameldowania,
        MiejscowoscZameldowania,
        GminaZameldowania,
        PowiatZameldowania,
        WojewodztwoZameldowania,
        KrajZameldowania,
        UlicaZameldowania,
        NrDomuZameldowania,
        NrMieszkaniaZameldowania,
        KodPocztowyKorespondencyjny,
        PocztaKorespondencyjny,
        MiejscowoscKorespondencyjny,
        GminaKorespondencyjny,
        PowiatKorespondencyjny,
        WojewodztwoKorespondencyjny,
        KrajKorespondencyjny,
        UlicaKorespondencyjny,
        NrDomuKorespondencyjny,
        NrMieszkaniaKorespondencyjny,
        UmowaRodzaj,
        Stanowisko,
        MiejsceWykonywanejPracy,
        PrzyczynyZawarciaUmowy,
        OsobaZastepowana,
        GlowneMiejscePracy,
        DataRozpoczeciaStosunkuPracy,
        DataZakonczeniaStosunkuPracy,
        DataZawarciaUmowy,
        DopuszczalnaLiczbaGodzin,
        WymiarCzasuPracy,
        DobowaNormaCzasuPracy,
        TygodniowaNormaCzasuPracy,
        KwotaWynagrodzeniaZasadniczego,
        KwotaWynagrodzeniaZaGodzine,
        PrawaAutorskie,
        FirmaReprezentowanaPrzez,
        SposobWyplatyWynagrodzenia,
        AdresDoDeklaracji,
        Nip,
        CzyPracownikProwadziDzialalnosc,
        ZerowyPodatekDlaMlodszychNiz26,
        UrzadSkarbowy,
        IdentyfikatorZagrNr,
        RodzajIdentyfikatoraZagr,
        Kraj,
        KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie,
        PodstawaWymSkladekZUSNiezarejestrowanaWprogramie,
        KontoBankoweNr,
        StawkaPodatku,
        TytulUbezpieczenia,
        KasaChorychNFZ,
        WykonywanyZawod,
        UstalonePrawoDoEmeryturyRenty,
        StopienNiepelnosprawnosciKod,
        StopienNiepelnosprawnosciOd,
        StopienNiepelnosprawnosciDo,
        SzczegolneWarunkiKod,
        SzczegolneWarunkiOd,
        SzczegolneWarunkiDo,
        DataNastepnegoBadania,
        KorektaChoroby,
        KorektaOpiekiNadChorymCzlonkiem,
        KorektaOpiekiNadDzieckiem,
        UprawnionyDoPobieraniaZasilku,
        StazDoPrawaDoUrlopu
    }

    /// <summary>
    /// Each page method takes the page title as a plain string, so a mistyped title compiles and is
    /// not caught until run time.
    /// </summary>
    public interface IEmpWizardModel
    {
        void Initialize(int empId, bool isForExistingEmployee, InitDates initDates);
        bool SavePage(string pageTitle, int empId);
        void ReloadData(string pageTitle, int compId, int attrId, int empId);
        /// <summary>
        /// compId and attrId default to 0 here but are required in ReloadData.
        /// </summary>
        void PopulatePage(string pageTitle, int empId, bool wasEverWisited, int compId=0, int attrId=0);
        void RefreshDictionaryForPage(DictionaryName name, string pageTitle);
        IEmplData ReadEmpIdData(string pageTitle);
        /// <summary>
        /// The type is written as System.DateTime because this file does not import the System
        /// namespace.
        /// </summary>
        void UpdateAllEmploymentRelatedDates(int empId, System.DateTime lastSavedDate);
    }

}
