/*
 * Classifies an event definition id into an absence category by searching the values of four
 * name-to-id tables in a fixed order: holiday, sickness, parenthood, then other. An id found in
 * none of them yields Undefined. The same four tables are also merged into one combined name-to-id
 * lookup.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants
{
  public static class AbsenceMappings
  {
    /// <summary>
    /// Each table is searched by value with ContainsValue, a linear scan. No id in the shown tables
    /// appears twice, so the order of the checks does not change any result. For example, 41 is
    /// missing from the holiday and sickness tables and is found in the parenthood table, so it
    /// returns LeaveRelatedToParenthood.
    /// </summary>
    public static AbsenceRegistrationEnums.AbsenceType GetAbsenceType(int eventDefId)
    {
      if (HolidayToEventId.ContainsValue(eventDefId)) return AbsenceRegistrationEnums.AbsenceType.HolidayLeaves;
      if (SickLeaveToEventId.ContainsValue(eventDefId)) return AbsenceRegistrationEnums.AbsenceType.Diseases;
      if (ParentaLeaveToEventId.ContainsValue(eventDefId)) return AbsenceRegistrationEnums.AbsenceType.LeaveRelatedToParenthood;
      if (OtherLeaveToEventId.ContainsValue(eventDefId)) return AbsenceRegistrationEnums.AbsenceType.Other;
      return AbsenceRegistrationEnums.AbsenceType.Undefined;
    }

    public static readonly Dictionary<string, int> HolidayToEventId = new Dictionary<string, int>
    {
      ["Urlop wypoczynkowy"] = 2997,
      ["Urlop bezpłatny"] = 17,
      ["Urlop wypoczynkowy na żądanie"] = 2996,
      ["Urlop okolicznościowy"] = 2899,
      ["Urlop wypoczynkowy godzinowy"] = 2833,
      ["Urlop wypoczynkowy planowany"] = 2848
    };

    public static readonly Dictionary<string, int> SickLeaveToEventId = new Dictionary<string, int>
    {
      ["Choroba"] = 2900,
      ["Choroba zawodowa"] = 2908,
      ["Opieka nad chorym członkiem rodziny"] = 2902,
      ["Opieka nad dzieckiem"] = 2905,
      ["Pobyt w szpitalu"] = 2839,
      ["Wypadek przy pracy"] = 2909,
      ["Wypadek w drodze do/z pracy"] = 2817,
      ["Opieka nad dzieckiem COVID-19"] = 2795
    };

    public static readonly Dictionary<string, int> ParentaLeaveToEventId = new Dictionary<string, int>
    {
      ["Urlop macierzyński"] = 2903,
      ["Urlop na warunkach urlopu macierzyńskiego"] = 2904,
      ["Urlop ojcowski"] = 2842,
      ["Urlop rodzicielski"] = 2828,
      ["Urlop rodzicielski łączony z pracą"] = 2827,
      ["Urlop wychowawczy"] = 41,
      ["Urlop z tytułu opieki nad dzieckiem"] = 2898,
      ["Urlop z tytułu opieki nad dzieckiem godzinowy"] = 2818
    };

    public static readonly Dictionary<string, int> OtherLeaveToEventId = new Dictionary<string, int>
    {
      ["Nieobecność całodzienna nieusprawiedliwiona"] = 49,
      ["Nieobecność całodzienna usprawiedliwiona niepłatna"] = 48,
      ["Nieobecność całodzienna usprawiedliwiona płatna"] = 71,
      ["Nieobecność nieusprawiedliwiona godzinowa"] = 91,
      ["Nieobecność usprawiedliwiona godzinowa niepłatna"] = 94,
      ["Nieobecność usprawiedliwiona godzinowa płatna"] = 92,
      ["Spóźnienie"] = 11,
      ["Przestój w pracy"] = 2798,
      ["Przestój w pracy dla wynagrodzeń akordowych i prowizji"] = 2794
    };

    /// <summary>
    /// Static fields are initialised in textual order, so this line must stay below the four
    /// tables; otherwise they would still be null here and Concat would throw. ToDictionary throws
    /// on a duplicate key, so each name must be unique across all four tables, while duplicate ids
    /// would be accepted.
    /// </summary>
    public static readonly Dictionary<string, int> EventsIds = HolidayToEventId.Concat(SickLeaveToEventId).Concat(ParentaLeaveToEventId).Concat(OtherLeaveToEventId).ToDictionary(x => x.Key, x => x.Value);
  }
}
