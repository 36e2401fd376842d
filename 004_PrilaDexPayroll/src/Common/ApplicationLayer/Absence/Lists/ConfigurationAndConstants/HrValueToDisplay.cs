/*
 * Holds two static lookup tables keyed by the same kind of Polish event-name string: one maps each
 * name to an ordered list of HrStructureDate descriptors, each pairing a row name and row
 * definition id with an item name and item definition id, and the other maps each name to a bool
 * flag. The type initializer builds both once, on first access to the class, and every caller then
 * shares the same instances. The two key sets overlap but are not identical, so a name found in
 * one table can be missing from the other, and each table must be looked up on its own. Keys
 * compare ordinally and case-sensitively, so a lookup string must match exactly, diacritics and
 * spacing included.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ConfigurationAndConstants
{
    using System.Collections.Generic;

    /// <summary>
    /// Being static and internal, the class cannot be instantiated and is reachable only from its
    /// own assembly. All its state lives in the two static readonly fields, and readonly fixes only
    /// the field references: the dictionaries and the lists inside them can still be changed in
    /// place, and any such change is seen by every later reader in the process.
    /// </summary>
    internal static class HrValueToDisplay
    {
        /// <summary>
        /// Each value keeps its descriptors in the written order, so iterating HrValue["Choroba"]
        /// yields six entries: four under "Rozliczenie" with HrRowDefId 14320 and item ids 14305,
        /// 14304, 14307 and 14309, then two under "Zaświadczenie lekarskie" with HrRowDefId 14771
        /// and item ids 14810 and 14809. The same item ids recur under HrRowDefId 15571, so an item
        /// id alone does not pick out one row. Every descriptor is a separate instance even where
        /// values repeat. Index initializers let a repeated key silently replace the earlier list,
        /// and the indexer throws KeyNotFoundException for an unlisted name such as "Nieobecność
        /// całodzienna usprawiedliwiona płatna".
        /// </summary>
        public static readonly Dictionary<string, List<HrStructureDate>> HrValue = new Dictionary<string, List<HrStructureDate>>()
        {
            ["Urlop bezpłatny"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14349, HrRowItemName = "Kod RSA", HrRowItemDefId = 14346 } },
            ["Urlop wypoczynkowy"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14457, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14455 } },
            ["Urlop wypoczynkowy na żądanie"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14457, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14455 } },
            ["Urlop okolicznościowy"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 13992, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 16118 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 13992, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 13990 }
            },
            ["Urlop wypoczynkowy godzinowy"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14457, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14455 } },
            ["Choroba"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Choroba zawodowa"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Opieka nad chorym członkiem rodziny"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Opieka nad dzieckiem"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Pobyt w szpitalu"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Wypadek przy pracy"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Wypadek w drodze do/z pracy"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Opieka nad dzieckiem COVID-19"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14320, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Seria", HrRowItemDefId = 14810 },
                new HrStructureDate() { HrRowName = "Zaświadczenie lekarskie", HrRowDefId = 14771, HrRowItemName = "Numer", HrRowItemDefId = 14809 }
            },
            ["Urlop macierzyński"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
            },
           ["Urlop na warunkach urlopu macierzyńskiego"] = new List<HrStructureDate>()
           {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
            },
           ["Urlop ojcowski"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
            },
           ["Urlop rodzicielski"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
            },
           ["Urlop rodzicielski łączony z pracą"] = new List<HrStructureDate>()
            {
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Nazwa zdarzenia szczegółowa", HrRowItemDefId = 14305 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "% zasiłku / procent zasiłku", HrRowItemDefId = 14304 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 14307 },
                new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15571, HrRowItemName = "Kod RSA", HrRowItemDefId = 14309 },
            },
           ["Urlop wychowawczy"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14349, HrRowItemName = "Kod RSA", HrRowItemDefId = 14346 } },
           ["Urlop z tytułu opieki nad dzieckiem"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15623, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 13990 } },
           ["Urlop z tytułu opieki nad dzieckiem godzinowy"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 15623, HrRowItemName = "Kwota wynagrodzenia", HrRowItemDefId = 13990 } },
           ["Nieobecność całodzienna nieusprawiedliwiona"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14349, HrRowItemName = "Kod RSA", HrRowItemDefId = 14346 } },
           ["Nieobecność całodzienna usprawiedliwiona niepłatna"] = new List<HrStructureDate>() { new HrStructureDate() { HrRowName = "Rozliczenie", HrRowDefId = 14349, HrRowItemName = "Kod RSA", HrRowItemDefId = 14346 } },
        };

        /// <summary>
        /// Only "Urlop wypoczynkowy" and "Urlop wypoczynkowy na żądanie" map to true, and every
        /// other listed key maps to false. "Urlop wypoczynkowy godzinowy" and "Urlop z tytułu
        /// opieki nad dzieckiem godzinowy" are in HrValue but missing here, so the indexer throws
        /// KeyNotFoundException for them. TryGetValue instead returns false and sets its out value
        /// to false, so only its return value separates an unlisted name from one listed as false.
        /// As in HrValue, a repeated key in this initializer would overwrite the earlier one
        /// without error.
        /// </summary>
        public static readonly Dictionary<string, bool> ContinuityOfEvents = new Dictionary<string, bool>()
        {
            ["Urlop okolicznościowy"] = false,
            ["Urlop bezpłatny"] = false,
            ["Choroba"] = false,
            ["Choroba zawodowa"] = false,
            ["Opieka nad chorym członkiem rodziny"] = false,
            ["Opieka nad dzieckiem"] = false,
            ["Pobyt w szpitalu"] = false,
            ["Wypadek przy pracy"] = false,
            ["Wypadek w drodze do/z pracy"] = false,
            ["Opieka nad dzieckiem COVID-19"] = false,
            ["Urlop macierzyński"] = false,
            ["Urlop na warunkach urlopu macierzyńskiego"] = false,
            ["Urlop ojcowski"] = false,
            ["Urlop rodzicielski"] = false,
            ["Urlop rodzicielski łączony z pracą"] = false,
            ["Urlop wychowawczy"] = false,
            ["Urlop z tytułu opieki nad dzieckiem"] = false,
            ["Nieobecność całodzienna nieusprawiedliwiona"] = false,
            ["Nieobecność całodzienna usprawiedliwiona niepłatna"] = false,
            ["Nieobecność całodzienna usprawiedliwiona płatna"] = false,
            ["Urlop wypoczynkowy"] = true,
            ["Urlop wypoczynkowy na żądanie"] = true,
        };
    }
}
