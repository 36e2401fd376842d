/*
 * Enumerates dictionary names with implicit values counting up from 0; IDictionaryRefreshable and
 * IKipDictionaryStorage use it to select a dictionary.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public enum DictionaryName
    {
        /// <summary>
        /// As the first member, BrakSłownika gets the value 0, so default(DictionaryName) and an
        /// uninitialised field both mean this member.
        /// </summary>
        BrakSłownika,
        Obywatelstwa,
        Kraje,
        Wojewodztwa,
        RodzajeDokumentow,
        RodzajeUmowy,
        Stanowiska,
        AdresyWykonywanejPracy,
        CzestotliwosciWynagrodzenia,
        SKładnikiWynagrodzenia,
        Plcie,
        Miejscowosci,
        Gminy,
        Powiaty,
        /// <summary>
        /// TakNie and taknie differ only in letter case; C# treats them as separate members, with
        /// the values 14 and 15.
        /// </summary>
        TakNie,
        taknie,
        DopuszczalneLiczGodzCzescEtatu,
        HarmonogramyCzasuPracy,
        AdresyDoDeklaracji,
        SposobyOpodatkowania,
        UrzedySkarbowe,
        RodzajeObowiazkuPodatkowego,
        RodzajeIdentyfikatorowZagr,
        KosztyUzyskaniaPrzychodu,
        UlgiPodatkowe,
        TytulyUbezpieczen,
        KasyChorychNFZ,
        Zawod,
        UstalonePrawaDo,
        StopnieNiepelnosprawnosci,
        SzczegolneWarunki,
        StopniePokrewienstwa,
        Wyksztalcenia,
        StopnieNaukowe,
        TytulyZawodowe,
        RodzajeInstruktazu,
        RodzajeUprawnien,
        OsobyReprezentujaceFirme,
        RodzajePracyPrzerwy,
        RodzajeWymiaruStazu,
        SposobyWypłatyWynagrodzenia,
        NoweNieobecnosciUrlopy,
        NoweNieobecnosci,
        PrzyczynyNieobecnosci,
        KodyChoroby,
        TytulZasilku,
        UrlopZwiązanyZRodzicielstwemTypOpiekaNadDzieckiem,
        UrlopZwiązanyZRodzicielstwemTypLaczonyZPraca,
        WymiarEtatu,
        KodPokrewienstwa,
        KodWniosku,
        RodzajWymiaruUrlopu,
        GrupyPanelPracownika,
        /// <summary>
        /// Adding a member anywhere but the end shifts every later value by one; for example,
        /// inserting one before Kraje moves Kraje from 2 to 3.
        /// </summary>
        KategorieNieobecnosci
    }
}
