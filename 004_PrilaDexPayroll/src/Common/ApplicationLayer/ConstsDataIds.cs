/*
 * Holds fixed ids and code strings, grouped into topic regions: int ids with the CompId_, AttrId_,
 * TemplateId_ and EventId_ prefixes, and string names and values for dictionary fields and
 * records. Every member is const, so its value is copied into each calling assembly at build time,
 * and changing one requires rebuilding those assemblies. The ids are plain int, so the compiler
 * does not stop a CompId_ value from being passed where an AttrId_ value is expected.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    /// <summary>
    /// hard coded - id do wyliczania id atrybutu / counter id
    /// </summary>
    public static class ConstsDataIds
    {

        #region Składki

        public const int CompId_TytulUbezpieczenia = 13323;

        public const int CompId_TytulUbezpieczeniaPomocniczy = 15521;

        public const int CompId_UstalonePrawoDoEmeryturyRenty = 13521;
        #endregion Składki

        #region Zaswiadczenie lekarskie

        /// <summary>
        /// Series (14810) and number (14809) are separate attributes, and the series holds the
        /// higher id, so neither id can be derived from the other.
        /// </summary>
        public const int CompId_ZaswiadczenieLekarskie = 14771;
        public const int AttrId_Series = 14810;
        public const int AttrId_Number = 14809;

        #endregion Zaswiadczenie lekarskie

        #region DaneOsobowe

        public const int CompId_DaneOsobowe = 8316;
        public const int AttrId_Imie = 8313;
        public const int AttrId_DrugieImie = 8314;
        public const int AttrId_Nazwisko = 8315;
        /// <summary>
        /// CompId_Pesel and AttrId_Pesel share 8322, so a switch cannot list both as case labels,
        /// and the value 8322 alone does not tell which one was meant.
        /// </summary>
        public const int CompId_Pesel = 8322;
        public const int AttrId_Pesel = 8322;
        public const int CompId_NIP = 8323;
        public const int AttrId_Plec = 8331;
        /// <summary>
        /// Unlike the Pesel pair, the birth component 8319 and its date attribute 8318 differ, so
        /// the two prefixes cannot be assumed to share values.
        /// </summary>
        public const int CompId_Urodzony = 8319;
        public const int AttrId_DataUrodzenia = 8318;
        public const int CompId_Obywatelstwo = 8381;
        public const int CompId_FotografiaPracownika = 14515;
        public const int CompId_NumerEwidencyjny = 14514;
        public const int CompId_IDpracownika = 16119;
        public const int CompId_IdentyfikatorwFK = 14537;

        #endregion DaneOsobowe

        #region Dokumenty

        public const int CompId_DowodTozsamosci = 8312;
        public const int CompId_KartaPobytu = 16084;
        public const int CompId_ZezwolenieNaPrace = 16087;

        #endregion Dokumenty

        #region Adresy

        public const int CompId_AdresTymczasowy = 8328;
        public const int CompId_AdresZameldowania = 8309;
        public const int CompId_AdresDoKorespondencji = 8495;
        public const int CompId_ZagranicznyNrIdentPodatnika = 15574;

        /// <summary>
        /// Most of these address attribute ids run from 8300 to 8308, but AttrId_Powiat is 8332, so
        /// the set cannot be produced from a numeric range.
        /// </summary>
        public const int AttrId_KodPocztowy = 8304;
        public const int AttrId_Poczta = 8305;
        public const int AttrId_Miejscowosc = 8303;
        public const int AttrId_Gmina = 8306;
        public const int AttrId_Powiat = 8332;
        public const int AttrId_Ulica = 8300;
        public const int AttrId_NrDomu = 8301;
        public const int AttrId_NrMieszkania = 8302;
        public const int AttrId_Wojewodztwo = 8307;
        public const int AttrId_Kraj = 8308;

        #endregion Adresy

        #region Kontakty

        public const int CompId_TelefonPrywatny = 8324;
        public const int CompId_EmailPrywatny = 14513;
        public const int CompId_TelefonSluzbowy = 14511;
        public const int CompId_TelefonKomorkowy = 14512;

        #endregion Kontakty

        #region UmowaOPrace

        public const int CompId_UmowaOPrace = 8489;
        public const int CompId_Dzial = 8540;
        /// <summary>
        /// Two start-date attributes exist, AttrId_DataRozpoczeciaStosunkuPracy (8512) and
        /// AttrId_DataRozpoczecie (8325); choose them by id, not by their similar names.
        /// </summary>
        public const int AttrId_DataRozpoczeciaStosunkuPracy = 8512;
        public const int AttrId_StosunekPracy = 8488;
        public const int AttrId_WymiarCzasuPracy = 8490;
        public const int AttrId_WymiarUrlopuPrzysługujący = 14217;
        public const int AttrId_WymiarUrlopuPracownikaTymczasowego = 15100;
        public const int AttrId_DodatkowyWymiarUrlopu = 14231;
        public const int AttrId_DataRozpoczecie = 8325;
        public const int AttrId_DataZakonczenia = 8326;
        public const int AttrId_DniUrlopuDoEkwiwalentu = 14230;

        #endregion UmowaOPrace

        #region BilansUrlopowy

        /// <summary>
        /// Two balance components are kept, 14211 (Pelny) and 14245; nothing in this class ties the
        /// attribute ids below to either one.
        /// </summary>
        public const int CompId_BilansUrlopowyPelny = 14211;
        public const int CompId_BilansUrlopowy = 14245;
        public const int AttrId_PozostaloUrlopu = 14206;
        public const int AttrId_PozostaloGodzinUrlopu = 14290;
        public const int AttrId_PozostaloNaZadanie = 14205;
        public const int AttrId_UrlopDoWykWroku = 14208;
        public const int AttrId_UrlopDoWykWrokuGodz = 14292;
        /// <summary>
        /// The R1 to R4 ids do not form a sequence (R1 14209, R2 14212, R3 14213, R4 15754), so
        /// each one must be named rather than computed by offset.
        /// </summary>
        public const int AttrId_UrlopZaleglyR4 = 15754;
        public const int AttrId_UrlopZaleglyR3 = 14213;
        public const int AttrId_UrlopZaleglyR2 = 14212;
        public const int AttrId_UrlopZaleglyR1 = 14209;
        public const int AttrId_WykorzystanoLacznieUrlopu = 14214;
        public const int AttrId_WykorzystanoLacznieGodzUrlopu = 14291;
        public const int AttrId_WymiarUrlopuZaleglego = 15429;

        #endregion BilansUrlopowy

        #region PodatkiDlaUmowOPrace

        public const int CompId_ProgiPodatkowe = 13145;

        #endregion PodatkiDlaUmowOPrace

        #region JasneZasadyPracy

        public const int CompId_DobowaNormaCzasuPracy = 14516;
        public const int CompId_TygodniowaNormaCzasuPracy = 14527;

        #endregion JasneZasadyPracy

        #region PrawaAutorskie

        public const int CompId_PrawaAutorskie = 13112;
        public const int CompId_KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie = 14681;
        public const int CompId_PodstawaWymSkladekZUSNiezarejestrowanaWprogramie = 13801;
        public const int CompId_ZerowyPodatekDlaOsobDo26 = 15907;
        /// <summary>
        /// This is the only EventId_ constant in the class; the other ids in this region are
        /// CompId_ values.
        /// </summary>
        public const int EventId_PrawaAutorskieProcentowo = 2832;

        #endregion PrawaAutorskie

        #region Zasilek

        /// <summary>
        /// CompId_RozliczenieZasilku 14320 heads this region, yet two more CompId_ constants sit
        /// among its AttrId_ values, so the prefix, not the position, tells which kind each one is.
        /// </summary>
        public const int CompId_RozliczenieZasilku = 14320;
        public const int AttrId_KodChoroby = 14308;
        public const int AttrId_TytulZasilku = 14305;
        public const int AttrId_ProcentZasilku = 14304;
        public const int AttrId_PodstawaZaDzienZwolnienia = 14303;
        public const int AttrId_PodstawaZaDzienUP = 15004;
        public const int AttrId_PodstawaZaDzienUCP = 15003;
        public const int AttrId_StawkaZaDzienZwolnienia = 14306;
        public const int AttrId_KwotaBruttoZasilku = 14307;
        public const int AttrId_PotracenieWynagrodzeniaZaZasilek = 14333;
        public const int AttrId_WynagrodzeniePrzychodZa = 14323;
        public const int AttrId_WynagrodzeniePrzychodPrzecietne = 14324;
        public const int CompId_UprawnionyDoPobieraniaZasilku = 14302;
        public const int CompId_BilansChorobPracownika = 14321;
        public const int AttrId_KodRSA = 14309;
        public const int AttrId_FinansowanePrzezZaklad = 14327;


        #endregion Zasilek

        #region WynagrodzeniePracownika

        public const int CompId_SposobWyplatyWynagrodzenia = 14528;
        /// <summary>
        /// This constant and TemplateId_PłatnośćPrzelewemEtat below both equal 19034; they differ
        /// only in Polish letters, so either spelling gives the same template.
        /// </summary>
        public const int TemplateId_PlatnoscPrzelewemEtat = 19034;


        #endregion WynagrodzeniePracownika

        #region SlownikSzablonówWypłat

        #region NazwyPól

        /// <summary>
        /// These are field names as text: DictAttrName_Kod is "kod" in lower case, while
        /// DictAttrName_KodKraju starts with a capital, so a case-sensitive match needs the exact
        /// spelling.
        /// </summary>
        public const string DictAttrName_KodKraju = "Kod kraju";
        public const string DictAttrName_Kod = "kod";
        public const string DictAttrName_IdWzorce = "Id wzorce";
        public const string DictAttrName_SymbolGus = "symbol GUS";
        public const string DictAttrName_Tak = "tak";
        public const string DictAttrName_Wchodzi = "wchodzi";
        public const string DictAttrName_PokazNaglowek = "Pokaż nagłówek";


        #endregion NazwyPól



        #region NazwyRekordowSłownika


        public const int TemplateId_ZeroweKoszty = 19021;
        public const int TemplateId_PodwyzszoneKoszty = 19017;
        public const int TemplateId_ZerowaUlgaPodatkowa = 19020;

        /// <summary>
        /// Template ids are not ordered by meaning: the 1_8 and 3_4 employee templates are 18011
        /// and 18010, while their neighbours are 190xx, so no id can be derived from another.
        /// </summary>
        public const int TemplateId_PracownikEtatowy = 19001;
        public const int TemplateId_WspółPracownik = 19031;
        public const int TemplateId_WynagrodzenieZasadnicze = 19004;
        public const int TemplateId_PłatnośćPrzelewemEtat = 19034;
        public const int TemplateId_Dniówki = 19038;
        public const int TemplateId_StawkaGodzinowa = 19033;
        public const int TemplateId_PłatnośćGotówkąEtat = 19035;
        public const int TemplateId_Pracownik_1_2Etatu = 19090;
        public const int TemplateId_Pracownik_1_2EtatuWTrakcieNieobecności = 19120;
        public const int TemplateId_Pracownik_1_4Etatu = 19089;
        public const int TemplateId_Pracownik_1_4EtatuWTrakcieNieobecności = 19118;
        public const int TemplateId_Pracownik_1_8Etatu = 18011;
        public const int TemplateId_Pracownik_1_8EtatuWTrakcieNieobecności = 19117;
        public const int TemplateId_Pracownik_3_4Etatu = 18010;
        public const int TemplateId_Pracownik_3_8EtatuWTrakcieNieobecności = 19119;
        public const int TemplateId_PłatnośćGotówką_umCywilnoprawne = 19036;
        public const int TemplateId_PłatnośćPrzelewem_umCywilnoprawne = 19037;
        public const int TemplateId_UmowaODzieło = 19029;
        public const int TemplateId_UmowaZart13pkt7 = 19077;
        public const int TemplateId_UmowaZart13pkt9 = 19092;
        public const int TemplateId_UmowaZlecenia = 19002;
        public const int TemplateId_UmowaZryczałtowana = 19061;
        public const int TemplateId_UmowyCywilnoprawne = 19032;
        
        public const int TemplateId_PPKWpłata = 19138;
        public const int TemplateId_PPKPrzestójEkonomiczny = 19144;
        public const int TemplateId_PPKZwrotWpłat = 19139;

        public const int TemplateId_PracownikZwolniony = 19086;
        #endregion NazwyRekordowSłownika

        /// <summary>
        /// Dictionary values are strings, and the same text means different things for different
        /// attributes: "1" is Mezczyzna, Tak, CzasNieokreslony and PokrewienstwoMalzonek, and "0"
        /// is Nie and both Brak values, so a value has meaning only next to its attribute.
        /// </summary>
        public const string DictAttrValue_Mezczyzna = "1";
        public const string DictAttrValue_Kobieta = "2";
        public const string DictAttrValue_Polska = "PL";
        /// <summary>
        /// DictAttrName_Tak is the text "tak" from the name group, while this value is "1"; the two
        /// groups hold different kinds of text and cannot be swapped.
        /// </summary>
        public const string DictAttrValue_Tak = "1";
        public const string DictAttrValue_Nie = "0";
        public const string DictAttrValue_CzasNieokreslony = "1";
        public const string DictAttrValue_CzasOkreslony = "2";
        public const string DictAttrValue_Zastepstwo = "3";

        public const string DictAttrValue_PracownikPodlegly = "110";
        public const string DictAttrValue_BrakUstalonegoPrawaDo = "0";
        public const string DictAttrValue_BrakNiepelnosprawnosci = "0";
        public const string DictAttrValue_PokrewienstwoMalzonek = "1";
        /// <summary>
        /// As text, "11" and "1" are distinct and "11" sorts before "2", so these codes must be
        /// compared whole and must not be ordered as strings when numeric order matters.
        /// </summary>
        public const string DictAttrValue_PokrewienstwoDziecko = "11";

        /// <summary>
        /// Element values are whole lower-case phrases with spaces, so they must be matched exactly
        /// as written.
        /// </summary>
        public const string DictElemValue_SiedzibaFirmy = "siedziba firmy";
        public const string DictElemValue_StalaKwota = "stała kwota";
        public const string DictElemValue_StawkaGodzinowa = "stawka godzinowa";

        #endregion SlownikSzablonówWypłat

        #region PotomstwoIWspolmalzonek

        public const int CompId_Potomstwo = 15150;
        public const int CompId_Wspolmalzonek = 15151;

        #endregion PotomstwoIWspolmalzonek

        #region BilansDodatkuStadzowego

        public const int CompId_BilansDodatkuStazowego = 14374;
        public const int AttrId_Stanowisko = 8397;

        #endregion BilansDodatkuStadzowego

        #region Wyksztalcenie

        public const int CompId_WykonywanyZawod = 13399;
        public const int CompId_PracaWszczegolnychWarunkach = 8522;
        public const int CompId_StopienNiepelnosprawnosci = 8525;
        /// <summary>
        /// This id and CompId_DaneIdentyfikacyjneZuaZzaZiua in the next region are both 13351, so
        /// they cannot both be case labels in one switch.
        /// </summary>
        public const int CompId_DaneOKasieChorych = 13351;

        #endregion Wyksztalcenie

        #region ZgloszenieDoUbezpieczenia

        public const int CompId_ZgloszenieDoUbezpieczenia = 13356;
        public const int CompId_ZmianaKoretkaDanychOUbezpieczeniu = 13357;
        public const int CompId_ObowiazkoweUbezSpoleczneIZdrowotne = 13354;
        public const int CompId_DobrowolneUbezSpoleczneIZdrowotne = 13352;
        public const int CompId_DaneIdentyfikacyjneZuaZzaZiua = 13351;

        #endregion ZgloszenieDoUbezpieczenia

        #region ZgloszeniePotomstwaDoUbezpieczenia

        public const int CompId_ZgloszeniePotomstwaDoUbezpieczenia = 8387;

        #endregion ZgloszeniePotomstwaDoUbezpieczenia

        #region ZgloszenieWspolmalzonkaDoUbezpieczenia

        public const int CompId_ZgloszenieWspolmalzonkaDoUbezpieczenia = 8409;

        #endregion ZgloszenieWspolmalzonkaDoUbezpieczenia

        #region UkonczoneSzkoly

        public const int CompId_UkonczoneSzkoly = 8407;
        public const int CompId_PoziomWyksztalcenia = 8388;
        public const int CompId_SzkolenieBHP = 14651;
        public const int CompId_UkonczoneKursy = 8406;
        public const int CompId_SpecjalnosciIuprawnienia = 8395;
        public const int CompId_OkresZatrudnieniaIprzerw = 8382;
        public const int CompId_GlowneMiejscePracy = 13942;
        /// <summary>
        /// These generic date attributes, 14650 and 14648, are distinct from AttrId_DataRozpoczecie
        /// 8325 and AttrId_DataZakonczenia 8326 in the UmowaOPrace region.
        /// </summary>
        public const int AttrId_DataOd = 14650;
        public const int AttrId_DataDo = 14648;

        #endregion UkonczoneSzkoly

        #region Absence

        public const int CompId_Zatrudnienie = 8327;
        public const int CompId_KontoBankowe = 8334;
        public const int AttrId_NumerKonta = 8336;
        public const int CompId_AdresDoDeklaracjiPit = 15667;
        public const int CompId_CzyPracownikProwadziDzialanoscGosp = 15481;
        public const int CompId_US = 8337;

        public const int AttrId_PrzyczynaNieobecnosci = 16118;

        #region OpiekaNadDzieckiemElementy
        public const int AttrId_KodPokrewienstwa = 16124;

        public const int CompId_BadaniaLekarskie = 15656;
        public const int AttrId_DataNastepnegoBadania = 15658;
        #endregion OpiekaNadDzieckiemElementy
        #endregion Absence

        #region WniosekZwiazanyZRodzicielstwem

        public const int CompId_WniosekZwiazanyZRodzicielstwem = 15551;
        public const int AttrId_Pracownik = 15686;
        public const int AttrId_TypWnioskuZwiazanegoZRodzicielstwem = 15552;
        #endregion WniosekZwiazanyZRodzicielstwem

        #region ImieINazwiskoPozostajacegoPodOpieka

        public const int AttrId_ImieDziecka = 8427;
        public const int AttrId_NazwiskoDziecka = 8431;
        /// <summary>
        /// The two birth-date attributes here, 16126 and 16125, are different ids, and neither
        /// equals AttrId_DataUrodzenia 8318 from the DaneOsobowe region.
        /// </summary>
        public const int AttrId_DataUrodzeniaDziecka = 16126;
        public const int AttrId_DataUrodzeniaOsobyPozostajacejPodOpieka = 16125;

        #endregion ImieINazwiskoPozostajacegoPodOpieka

        #region RozliczenieZasilkuZwiazanegoZRodzicielstwem

        public const int CompId_RozliczenieZasilkuZwiazanegoZRodzicielstwem = 15571;

        #endregion RozliczenieZasilkuZwiazanegoZRodzicielstwem

        #region InformacjaOSwiadczeniuPrzerwieRSA

        public const int CompId_InformacjaOSwiadczeniuPrzerwieRSA = 14349;
        public const int AttrId_WymiarCzasuPracyPodczasNieobecnosciRodzicielskich = 15412;

        #endregion InformacjaOSwiadczeniuPrzerwieRSA

        #region RozliczenieUrlopu

        public const int CompId_RozliczenieUrlopu = 13992;


        #endregion RozliczenieUrlopu

        #region ESKD

        public const int AttrId_LiczbaDniZasiłku = 14300;
        public const int AttrId_SredniaPodstawaSkladekWcych = 15494;
        public const int AttrId_MinimalnaPodstawaWymSkladEmerRent = 15493;
        public const int AttrId_MaksymalnaPodstawaWymSkladEmerRent = 15491;
        public const int AttrId_PodstawaSkladEmerRentWych = 15492;

        #endregion ESKD

        #region RozliczeniePodstawSkladekZTytuluUrlopuWychowawczego

        public const int CompId_RozliczeniePodstawSkladekZTytuluUrlopuWychowawczego = 15490;

        #endregion RozliczeniePodstawSkladekZTytuluUrlopuWychowawczego

        #region PrawoDoUrlopuZTytuluOpiekiNadDzieckiem

        public const int CompId_PrawoDoUrlopuZTytuluOpiekiNadDzieckiem = 15607;
        /// <summary>
        /// Counts come in pairs kept as separate attributes: Dni 14237 with Godzin 15619 for
        /// Pozostalo, 14241 with 15621 for Wykorzystano, and 14238 with 15615 for Przysluguje, so
        /// each kind must use its own id.
        /// </summary>
        public const int AttrId_PozostaloDniOpieki = 14237;
        public const int AttrId_PozostaloGodzinOpieki = 15619;
        public const int AttrId_Przysluguje = 15608;
        /// <summary>
        /// The identifier keeps its capital Y in RodzajWYmiaruUrlopu, and references must use that
        /// exact spelling.
        /// </summary>
        public const int AttrId_RodzajWYmiaruUrlopu = 15609;
        public const int AttrId_WykorzystanoDniOpieki = 14241;
        public const int AttrId_WykorzystanoGodzinOpieki = 15621;
        public const int AttrId_PrzyslugujeDniOpieki = 14238;
        public const int AttrId_PrzyslugujeGodzinOpieki = 15615;

        #endregion PrawoDoUrlopuZTytuluOpiekiNadDzieckiem

        #region KwotaWynagrodzeniaZaGodzinePrzestoju

        public const int CompId_KwotaWynagrodzeniaZaGodzinePrzestoju = 13126;


        #endregion KwotaWynagrodzeniaZaGodzinePrzestoju

        #region Global

        public const int CompId_KwotaDodatkuBHP = 13011;
        public const int CompId_KwotaEkwiwalentuZaOdziez = 13189;
        public const int CompId_KwotaEkwiwalentuZaPranieOdziezy = 13190;
        public const int CompId_KwotaEkwiwalentuZaUzywanieNarzedzi = 13191;
        public const int CompId_KwotaRyczaltu = 13032;
        public const int CompId_KwotaRyczaltuZaUzytkowanieSamochodu = 14096;
        public const int CompId_KwotaSwiadczenWNaturze = 13195;
        public const int CompId_KwotaPolisyUbezpieczeniowejZaPracownika = 15677;
        public const int CompId_PakietMedycznyPracownika = 15719;
        public const int CompId_PakietSportowyPracownika = 15689;
        public const int CompId_PPEKwotaSkladkiPodstawowej = 15824;
        public const int CompId_PPEProcSkladkiPodstawowej = 15828;
        public const int CompId_PPEKwotaSkladkiDodatkowej = 15826;
        public const int CompId_PPKUczestnika = 15838;
        public const int CompId_DaneWInstytucji = 15929;
        public const int AttrId_StatusPPK = 15833;
        public const int AttrId_IDPPK = 15927;
        public const int AttrId_NrKontaWInstytucji = 15928;
        public const int CompId_UzywanieSamochoduDoCelowPrywatnych = 15591;
        public const int AttrId_Pojemnosc = 15587;
        public const int AttrId_NumerRejestracyjny = 15588;
        public const int CompId_KwotaPotraceniaZaUbezpieczenieNNW = 15675;
        public const int CompId_KwotaUbezpieczeniaBezZUS = 13042;
        public const int CompId_KwotaUmowyZleceniazZUS = 13083;
        public const int CompId_KwotaUbezpieczeniaZZUS = 13044;
        /// <summary>
        /// The four PPK percentage attributes run from 15834 to 15837 in one sequence, with Podst
        /// before Dod and Prac before Firma.
        /// </summary>
        public const int AttrId_PPKProcWplPodstPrac = 15834;
        public const int AttrId_PPKProcWplPodstFirma = 15835;
        public const int AttrId_PPKProcWplDodPrac = 15836;
        public const int AttrId_PPKProcWplDodFirma = 15837;

        #endregion Global
    }
}
