/*
 * Static lookup tables that drive a new-employee wizard. Each step, identified by its localized
 * title, is given the component ids it works with and the dictionaries it needs. Further tables
 * map component or template ids to date-adjustment rules, map data names to default values, and
 * list ids to close, remove or group. Three small date helpers act as the date delegates inside
 * those rules. The tables are built once, when the class is first touched, and are shared by every
 * caller, so a change made at run time to any array or dictionary is seen everywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// Every table is built by a collection initializer that calls Add. Two equal keys, such as two
    /// resource titles that localize to the same text, would therefore throw during type
    /// initialization, and every later use of the class would fail with
    /// TypeInitializationException.
    /// </summary>
    public static class WizardConfiguration
    {
        /// <summary>
        /// Flags eight component ids: five are true and three (8387, 8409, 14651) are false. Each
        /// id here appears in exactly one step list of PageTitleToCompIds: 8387 and 8409 in the
        /// insurance step, 8407 and 8388 in education, 14651, 8406 and 8395 in qualifications, and
        /// 8382 in employment history.
        /// </summary>
        public static readonly Dictionary<int, bool> ComponentsWithAllValuesEdited = new Dictionary<int, bool>
        {
            {8387, false},  //pfwr_StazPracGodz=8387
            {8409, false},  //pfwr_StazPracDni =8409
            {14651, false}, //pfwr_Posiada_Cert_Swiadomi=14651
            {8407, true}, //pfwr_Wyksztalcenia=8407
            {8388, true}, //pfwr_StazPracMc=8388
            {8406, true }, //pfwr_StopienNaukowy=8406
            {8395, true }, //pfwr_TytulZawodowy=8395
            {8382, true} //pfwr_Zawod=8382           
        };

        /// <summary>
        /// Lists the component ids that each wizard step handles. The keys are the step titles read
        /// from NewEmployeeResources when the class initializes, so a lookup must use the same
        /// resource strings under the same culture. Every list includes 8316 and 8489. The summary
        /// list is the employment list without 13112, 13942, 8334 and 14528, so an id added to one
        /// of those two steps is not in the other unless it is added there as well.
        /// </summary>
        public static Dictionary<string, int[]> PageTitleToCompIds = new Dictionary<string, int[]>()
        {
            { NewEmployeeResources.IdentificationDataStepTitle,
                new[]
                {
                    8489, //pfpr_DataOd=8489
                    8322, //pfpr_Plec=8322
                    8319, //pfpr_Obywatelstwo=8319
                    8316, //pfpr_PESEL=8316
                    8324, //pfpr_DataUrodzenia=8324
                    14513, //pfpr_NIP=14513
                    8381, //pfpr_NrDowIdentyfikacyjnego=8381
                    8312, //pfpr_RodzajDowIdentyfikacyjnego=8312
                    16084, //pfpr_KodKrajuUr=16084
                    16087, //pfpr_MiejsceUrodzenia=16087
                    15574, //pfpr_EuropejskaKarta=15574
                    8309, //pfpr_ImieNazwisko=8309
                    8328, //pfpr_KrajZameldowania=8328
                    8495 //pfod_DataDo=8495
                }
            },
            { NewEmployeeResources.EmploymentStepTitle,
                new[]
                {   
                     8316, //pfpr_PESEL=8316,
                     8489, //pfpr_DataOd=8489
                    13112, //okres_bezp_formEmplDwom
                    13942, //umow_komp_CzyUmowaNaCzasPracyCalegoPracownika
                    14516, //pfzz_Stanowisko=14516
                    14527, //pfzz_DataOd=14527
                    8334, //pfzz_TytulUbezpieczenia=8334
                    14528, //pfzz_DataDo=14528                  
                    14096, //pfzz_MiejsceWykonywaniaPracy=14096
                    13032, //pfzz_HarmonogramCzasu=13032
                    13050, //pfzz_Wynagrodzenie=13050
                    13049, //pfzz_OpisSkladki70a=13049                               
                    13004, //umow_zlec_AdresWykonywaniaPracyKod=13004  
                    13458, //pfzz_ElektronicznieDokumentyPracownika=13458  
                    13457, //pfzz_WspolpracownikPowinienWidziecJegoDoubezpieczenie=13457
                    13075, //pfzz_Miejscowosc=13075
                    13074, //pfzz_KodPocztowy=13074
                    13073, //pfzz_Kraj=13073
                    13054, //pfzz_WysokoscWynagrodzenia=13054,
                    13191, //pfzz_NadZatrBezpBhp=13191
                    13190, //pfzz_RownowaznikStudiow=13190
                    13189, //pfzz_RownowaznikPraktyki=13189
                    15159, //pfzz_CzestotliwoscWyplaty=15159                   
                    13750 // pfzz_CzyKierownik=13750
                }
            },
            { NewEmployeeResources.TaxDataStepTitle,
                new[]
                {
                    8322, //pfpr_Plec=8322
                    8319, //pfpr_Obywatelstwo=8319
                    8316, //pfpr_PESEL=8316
                    8381, //pfpr_NrDowIdentyfikacyjnego=8381
                    8312, //pfpr_RodzajDowIdentyfikacyjnego=8312
                    15667, //pfpr_FirstTaxYear=15667
                    8323, //pfpr_DzKod=8323
                    15481, //pfpr_FirstTaxMonth=15481
                    8489, //pfpr_DataOd=8489                    
                    15907, //pfpr_FirstTaxDay=15907
                    8337, //pfzz_SposobOpodatkowaniaNowy=8337
                    15574, //pfpr_EuropejskaKarta=15574
                    14681, //pfpr_ZeroPoDo26lat_OdWieku=14681
                    13801, //pfpr_ZaletaRodzice=13801
                    13145, //pfpr_CzlonkostwoWZwiazkach=13145
                    8309, //pfpr_ImieNazwisko=8309
                    8328, //pfpr_KrajZameldowania=8328
                    8495 //pfod_DataDo=8495
                }
            },
            { NewEmployeeResources.InsuranceDataStepTitle,
                new[]
                {
                    8316, //pfpr_PESEL=8316
                    8489, //pfpr_DataOd=8489
                    13323, //ZUA_data_OrzeczDzieckaNiepeln_od=13323
                    13351, //ZUA_data_OrzeczDzieckaNiepeln_do=13351
                    13399, //ZUA_data_PierwszaWizytaZUS=13399
                    13521, //ZUA_data_OrzeczIII_gr_od=13521
                    8525, //pfzw_OdDoRentyOd=8525
                    8522, //pfzw_OdDoRentyDo=8522
                    8387, //pfzz_StazPracGodz=8387
                    8409  //pfzz_StazPracDni =8409
                }
            },
            { NewEmployeeResources.EducationStepTitle,
                new[]
                {
                    8489, //pfpr_DataOd=8489
                    8316, //pfpr_PESEL=8316
                    8407, //pfzz_Wyksztalcenia=8407
                    8388 //pfzz_StazPracMc=8388
                }
            },
            { NewEmployeeResources.QualificationsStepTitle,
                new[]
                {
                    8489, //pfpr_DataOd=8489
                    8316, //pfpr_PESEL=8316
                    15656, //pfzz_Absenceroku_SkladnikID
                    14651, //pfzz_Posiada_Cert_Swiadomi=14651
                    8406, //pfzz_StopienNaukowy=8406
                    8395, //pfzz_TytulZawodowy=8395
                }
            },
            { NewEmployeeResources.EmploymentHistoryStepTitle,
                new[]
                {
                    8316, //pfpr_PESEL=8316
                    8489, //pfpr_DataOd=8489
                    14302, //okres_przerwy_DataOd_PrzPrzerwaW=14302
                    14321, //okres_przerwy_PrzPrzerwaW_Powod_Nazwa=14321
                    14211, //pfzz_POPDoliczJakoPrac=14211
                    8382  //pfzz_Zawod=8382
                }
            },
            { NewEmployeeResources.SummaryStepTitle,
                new []
                {
                    8316,       //pfpr_PESEL=8316
                    8489,       //pfpr_DataOd=8489
                    14516,      //[pfzz_Stanowisko=14516
                    14527,      //pfzz_DataOd=14527                    
                    14096,      //pfzz_MiejsceWykonywaniaPracy=14096
                    13032,      //pfzz_HarmonogramCzasu=13032
                    13050,      //pfzz_Wynagrodzenie=13050
                    13049,      //pfzz_OpisSkladki70a=13049  
                    13004,      //umow_zlec_AdresWykonywaniaPracyKod=13004  
                    13458,      //pfzz_ElektronicznieDokumentyPracownika=13458  
                    13457,      //pfzz_WspolpracownikPowinienWidziecJegoDoubezpieczenie=13457
                    13075,      //pfzz_Miejscowosc=13075
                    13074,      //pfzz_KodPocztowy=13074
                    13073,      //pfzz_Kraj=13073
                    13054,      //pfzz_WysokoscWynagrodzenia=13054,
                    13191,      //pfzz_NadZatrBezpBhp=13191
                    13190,      //pfzz_RownowaznikStudiow=13190
                    13189,      //pfzz_RownowaznikPraktyki=13189
                    15159,      //pfzz_CzestotliwoscWyplaty=15159
                    13750       //pfzz_CzyKierownik=13750                               
                }
            }
        };

        /// <summary>
        /// Names the dictionaries each step needs, keyed by the same eight step titles as
        /// PageTitleToCompIds. Names such as TakNie, RodzajeDokumentow, Gminy and Miejscowosci are
        /// listed for several steps, so the same name can come back for more than one step,
        /// although no single list repeats a name.
        /// </summary>
        public static readonly Dictionary<string, DictionaryName[]> PageTitleToDictNames = new Dictionary<string, DictionaryName[]>()
        {
            { NewEmployeeResources.IdentificationDataStepTitle,
                new []
                {
                    DictionaryName.Plcie,
                    DictionaryName.Obywatelstwa,
                    DictionaryName.RodzajeDokumentow,
                    DictionaryName.RodzajeIdentyfikatorowZagr,
                    DictionaryName.RodzajeObowiazkuPodatkowego,
                    DictionaryName.Gminy,
                    DictionaryName.Kraje,
                    DictionaryName.Miejscowosci,
                    DictionaryName.Powiaty,
                    DictionaryName.Wojewodztwa
                }
            },
            { NewEmployeeResources.EmploymentStepTitle,
                new []
                {
                    DictionaryName.AdresyWykonywanejPracy,
                    DictionaryName.CzestotliwosciWynagrodzenia,
                    DictionaryName.RodzajeUmowy,
                    DictionaryName.SKładnikiWynagrodzenia,
                    DictionaryName.Stanowiska,
                    DictionaryName.TakNie,
                    DictionaryName.DopuszczalneLiczGodzCzescEtatu,
                    DictionaryName.HarmonogramyCzasuPracy,
                    DictionaryName.OsobyReprezentujaceFirme,
                    DictionaryName.SposobyWypłatyWynagrodzenia
                }
            },
            { NewEmployeeResources.TaxDataStepTitle,
                new []
                {
                    DictionaryName.Plcie,
                    DictionaryName.Obywatelstwa,
                    DictionaryName.AdresyDoDeklaracji,
                    DictionaryName.RodzajeDokumentow,
                    DictionaryName.TakNie,
                    DictionaryName.SposobyOpodatkowania,
                    DictionaryName.UrzedySkarbowe,
                    DictionaryName.KosztyUzyskaniaPrzychodu,
                    DictionaryName.UlgiPodatkowe,
                    DictionaryName.RodzajeObowiazkuPodatkowego,
                    DictionaryName.RodzajeIdentyfikatorowZagr,
                    DictionaryName.Gminy,
                    DictionaryName.Kraje,
                    DictionaryName.Miejscowosci,
                    DictionaryName.Powiaty,
                    DictionaryName.Wojewodztwa
                }
            },
            { NewEmployeeResources.InsuranceDataStepTitle,
                new []
                {
                    DictionaryName.TytulyUbezpieczen,
                    DictionaryName.KasyChorychNFZ,
                    DictionaryName.Zawod,
                    DictionaryName.UstalonePrawaDo,
                    DictionaryName.StopnieNiepelnosprawnosci,
                    DictionaryName.SzczegolneWarunki,
                    DictionaryName.StopniePokrewienstwa,
                    DictionaryName.RodzajeDokumentow,
                    DictionaryName.TakNie,
                    DictionaryName.Gminy,
                    DictionaryName.Miejscowosci,
                    DictionaryName.CzestotliwosciWynagrodzenia,
                    DictionaryName.RodzajeUmowy
                }
            },
            { NewEmployeeResources.EducationStepTitle,
                new [] 
                { 
                    DictionaryName.Wyksztalcenia, 
                    DictionaryName.StopnieNaukowe, 
                    DictionaryName.TytulyZawodowe
                }
            },
            { NewEmployeeResources.QualificationsStepTitle,
                new [] 
                { 
                    DictionaryName.RodzajeInstruktazu, 
                    DictionaryName.RodzajeUprawnien
                }
            },
            { NewEmployeeResources.EmploymentHistoryStepTitle,
                new [] 
                { 
                    DictionaryName.TakNie, 
                    DictionaryName.Stanowiska, 
                    DictionaryName.RodzajePracyPrzerwy,
                    DictionaryName.RodzajeWymiaruStazu
                }
            },
            { NewEmployeeResources.SummaryStepTitle,
                new []
                {
                    DictionaryName.RodzajeUmowy,
                    DictionaryName.Stanowiska,
                    DictionaryName.AdresyWykonywanejPracy,
                    DictionaryName.SKładnikiWynagrodzenia,
                    DictionaryName.CzestotliwosciWynagrodzenia
                }
            }
        };

        /// <summary>
        /// Moves a date to midnight on the first day of its month and drops the time of day: day 17
        /// of a month at 14:30 becomes day 1 of that month at 00:00. It is passed as the first
        /// delegate for 13145 in CompIdToDateUpdateDefinition.
        /// </summary>
        internal static DateTime FirstDayOfMonth(DateTime date)
        {
            // Only the date part is compared, so any time of day on the first day of
            // DateTime.MinValue is treated as unset and comes back as plain DateTime.MinValue.
            if (date.Date != DateTime.MinValue)
            {
                // Day 1 exists in every month, so this constructor cannot throw for any input that
                // passes the check.
                return new DateTime(date.Year, date.Month, 1);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns 31 December of the date's year at midnight, whatever the month or time of the
        /// input. It is the second delegate in the definitions for components 14681, 13801, 13145
        /// and 15907 and for template 19022.
        /// </summary>
        internal static DateTime EndOfYear(DateTime date)
        {
            if (date.Date != DateTime.MinValue)
            {
                // Month 12 always has 31 days, so this is valid for every year.
                return new DateTime(date.Year, 12, 31);
            }

            // Unlike FirstDayOfMonth, an unset input gives DateTime.MaxValue, so the result is the
            // latest representable date instead of a year end.
            return DateTime.MaxValue;
        }

        /// <summary>
        /// Identity delegate for definitions that keep the date as given. It also keeps the time of
        /// day, which the other two helpers both drop.
        /// </summary>
        private static DateTime TheSame(DateTime date)
        {
            return date;
        }

        /// <summary>
        /// Maps component ids to a DateUpdateDefinition built from a date delegate, an optional
        /// second delegate, an int and an optional third delegate. Most entries pass TheSame with
        /// nulls and 0. Id 8489 pairs with 8512, and ids 8387 and 8409 pair with 14650, each taking
        /// TheSame as the last delegate. Id 14302 adds 29 days, so day 1 of a 31-day month gives
        /// day 30. Ids without an entry, such as 8316, make the indexer throw KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<int, DateUpdateDefinition> CompIdToDateUpdateDefinition = new Dictionary<int, DateUpdateDefinition>()
        {
            { 8489, new DateUpdateDefinition(TheSame, null, 8512, TheSame) },                                   //pfpr_DataOd  + 8512, pfwr_DataOd
            { 14516, new DateUpdateDefinition(TheSame, null, 0, null) },                                        //pfzz_Stanowisko
            { 14527, new DateUpdateDefinition(TheSame, null, 0, null) },                                        //pfzz_DataOd
            { 13112, new DateUpdateDefinition(TheSame, null, 0, null) },                                        //pfzz_NowaUmWRodzajUmowyId
            { 14681, new DateUpdateDefinition(TheSame, EndOfYear, 0, null) },                                   //pfpr_ZeroPoDo26lat_OdWieku
            { 13801, new DateUpdateDefinition(TheSame, EndOfYear, 0, null) },                                   //pfpr_ZaletaRodzice
            { 13145, new DateUpdateDefinition(FirstDayOfMonth, EndOfYear, 0, null) },                           //pfpr_CzlonkostwoWZwiazkach            
            { 15907, new DateUpdateDefinition(TheSame, EndOfYear, 0, null) },                                   //pfpr_FirstTaxDay
            { 14302, new DateUpdateDefinition(TheSame, date => date.AddDays(29), 0, null) },                    //okres_przerwy_DataOd_PrzPrzerwaW
            { 14321, new DateUpdateDefinition(TheSame, null, 0, null) },                                        //okres_przerwy_PrzPrzerwaW_Powod_Nazwa
            { 14528, new DateUpdateDefinition(TheSame, null, 0, null) },                                        //pfzz_DataDo
            { 14211, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_POPDoliczJakoPrac

            { 13323, new DateUpdateDefinition(TheSame, null, 0, null) }, //ZUA_data_OrzeczDzieckaNiepeln_od
            { 13351, new DateUpdateDefinition(TheSame, null, 0, null) }, //ZUA_data_OrzeczDzieckaNiepeln_do
            { 13521, new DateUpdateDefinition(TheSame, null, 0, null) }, //ZUA_data_OrzeczIII_gr_od
            { 8525, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzw_OdDoRentyOd
            { 8522, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzw_OdDoRentyDo
            { 8387, new DateUpdateDefinition(TheSame, null, 14650, TheSame) },  //pfzz_StazPracGodz=8387
            { 8409, new DateUpdateDefinition(TheSame, null, 14650, TheSame) },  //pfzz_StazPracDni =8409
            { 13399,  new DateUpdateDefinition(TheSame, null, 0, null) },       //ZUA_data_PierwszaWizytaZUS

            { 14096, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_MiejsceWykonywaniaPracy=14096
            { 13032, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_HarmonogramCzasu=13032
            { 13050, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_Wynagrodzenie=13050
            { 13049, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_OpisSkladki70a=13049
            { 13004, new DateUpdateDefinition(TheSame, null, 0, null) }, //umow_zlec_AdresWykonywaniaPracyKod=13004
            { 13458, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_ElektronicznieDokumentyPracownika=13458
            { 13457, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_WspolpracownikPowinienWidziecJegoDoubezpieczenie=13457
            { 13075, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_Miejscowosc=13075
            { 13074, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_KodPocztowy=13074
            { 13073, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_Kraj=13073
            { 13054, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_WysokoscWynagrodzenia=13054,
            { 13191, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_NadZatrBezpBhp=13191
            { 13190, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_RownowaznikStudiow=13190
            { 13189, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_RownowaznikPraktyki=13189
            { 15159, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_CzestotliwoscWyplaty=15159
            { 13750, new DateUpdateDefinition(TheSame, null, 0, null) }, //pfzz_CzyKierownik=13750
        };

        /// <summary>
        /// The same kind of definition, keyed by template id instead of component id. Its single
        /// entry, 19022, has the same TheSame/EndOfYear shape as component 14681, whose name its
        /// comment repeats.
        /// </summary>
        public static readonly Dictionary<int, DateUpdateDefinition> TemplIdToDateUpdateDefinition = new Dictionary<int, DateUpdateDefinition>()
        {
            { 19022, new DateUpdateDefinition(TheSame, EndOfYear, 0, null) }                              //pfpr_ZeroPoDo26lat_OdWieku
        };

        /// <summary>
        /// Default values per HrDataName. Only DobowaNormaCzasuPracy uses a plain numeric value
        /// (8.0). The others use HrDataValueForDefault.From with a dictionary name and strings, and
        /// each dictionary named there also appears in at least one list of PageTitleToDictNames.
        /// The id 19034 is passed as text because that argument is a string; Int32.ToString adds no
        /// group separators for a positive number, so the text does not depend on the culture.
        /// </summary>
        public static readonly Dictionary<HrDataName, HrDataValue> DataNameToDefaultValue = new Dictionary<HrDataName, HrDataValue>
        {
            {HrDataName.Obywatelstwo, HrDataValueForDefault.From(DictionaryName.Obywatelstwa, "Kod kraju", "PL")},
            {HrDataName.KrajZameldowania, HrDataValueForDefault.From(DictionaryName.Kraje, "Kod kraju", "PL")},
            {HrDataName.DobowaNormaCzasuPracy, HrDataValue.From(8.0)},
            {HrDataName.GlowneMiejscePracy, HrDataValueForDefault.From(DictionaryName.TakNie, "kod", "1")},
            {HrDataName.MiejsceWykonywanejPracy, HrDataValueForDefault.From(DictionaryName.AdresyWykonywanejPracy, "siedziba firmy")},
            {HrDataName.SposobWyplatyWynagrodzenia, HrDataValueForDefault.From(DictionaryName.SposobyWypłatyWynagrodzenia, "Id wzorce", 19034.ToString())},
            {HrDataName.ZerowyPodatekDlaMlodszychNiz26, HrDataValueForDefault.From(DictionaryName.TakNie, "kod", "1")},
            {HrDataName.TytulUbezpieczenia, HrDataValueForDefault.From(DictionaryName.TytulyUbezpieczen, "kod", "110")},
            {HrDataName.UstalonePrawoDoEmeryturyRenty, HrDataValueForDefault.From(DictionaryName.UstalonePrawaDo, "kod", "0")},
            {HrDataName.StopienNiepelnosprawnosciKod, HrDataValueForDefault.From(DictionaryName.StopnieNiepelnosprawnosci, "kod", "0")}
        };

        /// <summary>
        /// Three component ids. Of these, 14211 and 14321 are also in
        /// CompIdsWhichShouldBeClosedForExistingEmployee and in CompIdToDateUpdateDefinition, while
        /// 14374 appears in no other table of this class.
        /// </summary>
        public static readonly int[] CompsToRemoveBeforeHire = new [] 
        {
            14211,  // pfzz_POPDoliczJakoPrac
            14321,  // okres_przerwy_PrzPrzerwaW_Powod_Nazwa
            14374   // okres_przerwy_PrzPrzerwaW_Powod
        };

        /// <summary>
        /// Holds the two event definition ids, 2832 and 2897. Only the field reference is readonly,
        /// so the array elements themselves can still be overwritten at run time.
        /// </summary>
        public static readonly int[] UsedEventDefIds = new[]
        {
            2832, // eventDefinitionId=2832 - PERSONAL - PFPR CHANGED
            2897 // eventDefinitionId = 2897 PERSONAL - PFZZ CHANGED
        };

        /// <summary>
        /// Component ids to close for an employee who already exists. The list covers every key of
        /// CompIdToDateUpdateDefinition except 8489, plus 15667, 15481, 15656 and 14651, which have
        /// no date definition. An id added to one of these tables is not added to the other
        /// automatically, so both need the change.
        /// </summary>
        public static readonly int[] CompIdsWhichShouldBeClosedForExistingEmployee = new []
        {
            13112, // okres_bezp_formEmplDwom
            14516, // pfzz_Stanowisko=14516,
            14527, // pfzz_DataOd=14527
            14528, // pfzz_DataDo=14528
            14096, // pfzz_MiejsceWykonywaniaPracy=14096
            13032, // pfzz_HarmonogramCzasu=13032
            13050, // pfzz_Wynagrodzenie=13050
            13049, //pfzz_OpisSkladki70a=13049  
            13004, // umow_zlec_AdresWykonywaniaPracyKod=13004  
            13458, //pfzz_ElektronicznieDokumentyPracownika=13458  
            13457, //pfzz_WspolpracownikPowinienWidziecJegoDoubezpieczenie=13457
            13075, // pfzz_Miejscowosc=13075
            13074, // pfzz_KodPocztowy=13074
            13073, // pfzz_Kraj=13073
            13054, // pfzz_WysokoscWynagrodzenia=13054,
            13191, // pfzz_NadZatrBezpBhp=13191
            13190, // pfzz_RownowaznikStudiow=13190
            13189, // pfzz_RownowaznikPraktyki=13189
            15159, // pfzz_CzestotliwoscWyplaty=15159
            13750, // pfzz_CzyKierownik=13750

            15667, // pfpr_FirstTaxYear
            15481, // pfpr_FirstTaxMonth
            15907, // pfpr_FirstTaxDay
            14681, // pfpr_ZeroPoDo26lat_OdWieku
            13801, // pfpr_ZaletaRodzice
            13145, // pfpr_CzlonkostwoWZwiazkach

            13323, // ZUA_data_OrzeczDzieckaNiepeln_od=13323
            13351, // ZUA_data_OrzeczDzieckaNiepeln_do=13351
            13521, // ZUA_data_OrzeczIII_gr_od=13521
            8525, // pfzw_OdDoRentyOd=8525
            8522, // pfzw_OdDoRentyDo=8522

            8387, // pfzz_StazPracGodz=8387
            8409, // pfzz_StazPracDni =8409

            15656, // pfzz_Absenceroku_SkladnikID
            14651, // pfzz_Posiada_Cert_Swiadomi=14651

            14302, // okres_przerwy_DataOd_PrzPrzerwaW=14302
            14321, // okres_przerwy_PrzPrzerwaW_Powod_Nazwa=14321
            14211, // pfzz_POPDoliczJakoPrac

            13399 //ZUA_data_PierwszaWizytaZUS    
        };

        /// <summary>
        /// The four leading ids of the set. CompIdsInZUAZZASet puts them first, in this order,
        /// ahead of the rest.
        /// </summary>
        public static readonly int[] MainCompIdsFromZuaZzaSet = new[]
        {
            13356, //Pfzw_FunduszChorobowy
            13323, //ZUA_data_OrzeczDzieckaNiepeln_od=13323
            13354, //pfzw_ZasilkiZUS
            13352 //pfzw_ZasilkiPFRON
        };

        /// <summary>
        /// Builds a new 12-element array on every read by appending eight more ids to
        /// MainCompIdsFromZuaZzaSet. Reading it inside a loop therefore allocates on each pass, and
        /// changes to a returned array are not kept. Concat preserves order, so the main ids come
        /// first.
        /// </summary>
        public static int[] CompIdsInZUAZZASet => MainCompIdsFromZuaZzaSet.Concat(new[]
        {13357, 15521, 13521, 8525, 13399, 8522, 13351, 13351}).ToArray();
    }
}
