/*
 * Holds the shared vocabulary for absence registration and the event layer beneath it.
 * AbsenceNames gives the display name of each absence kind as a string constant, and
 * AbsenceRegistrationEnums nests the category and event error-code enums. IEventsModel is the
 * contract for checking, saving, updating, executing and removing event instances for an employee,
 * in whole-day, hourly and scoped variants. A summary-table value holder and the button-panel
 * states are declared alongside, each in its own namespace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Mvvm;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.PersonalFiles;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.PersonalFiles;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Period;
using PrilaDex.Payroll.Common.ApplicationLayer.Absences;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using static PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces.ISickLeavesModel;
using static PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces.IParentalModel;
using static PrilaDex.Payroll.Common.BusinessLayer.AbsenceDAL;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration
{
    /// <summary>
    /// Each value is a const, so the compiler copies it into every assembly that uses it, and a
    /// changed text reaches those assemblies only after they are rebuilt. The values keep Polish
    /// letters and spaces, so an ordinal comparison matches only the exact text, diacritics
    /// included.
    /// </summary>
    public static class AbsenceNames
    {
        // Absences
        public const string UrlopWypoczynkowy = "Urlop wypoczynkowy";
        /// <summary>
        /// Several values begin with another value's full text. This one and the hourly and planned
        /// variants all start with UrlopWypoczynkowy, and the same holds for Choroba,
        /// UrlopRodzicielski, UrlopZTytuluOpiekiNadDzieckiem and PrzestujWPrac. A StartsWith or
        /// Contains test on the shorter name therefore also matches the longer ones.
        /// </summary>
        public const string UrlopWypoczynkowyNaZadanie = "Urlop wypoczynkowy na żądanie";
        public const string UrlopOkolicznosciowy = "Urlop okolicznościowy";
        public const string UrlopBezplatny = "Urlop bezpłatny";
        public const string UrlopWypoczynkowyGodzinowy = "Urlop wypoczynkowy godzinowy";
        public const string UrlopWypoczynkowyPlanowany = "Urlop wypoczynkowy planowany";

        // Diseases
        public const string Choroba = "Choroba";
        public const string ChorobaZawodowa = "Choroba zawodowa";
        public const string OpiekaNadChorymCzlonkiemRodziny = "Opieka nad chorym członkiem rodziny";
        public const string OpiekaNadDzieckiem = "Opieka nad dzieckiem";
        public const string PobytWSzpitalu = "Pobyt w szpitalu";
        public const string WypadekPrzyPracy = "Wypadek przy pracy";
        public const string WypadekWDrodzeDoZPracy = "Wypadek w drodze do/z pracy";
        /// <summary>
        /// Its value begins with the full text of OpiekaNadDzieckiem, so only an exact comparison
        /// tells the two apart.
        /// </summary>
        public const string Covid19 = "Opieka nad dzieckiem COVID-19";

        // Parental leaves
        public const string UrlopMacierzynski = "Urlop macierzyński";
        public const string UrlopNaWarunkachUrlopuMacierzynskiego = "Urlop na warunkach urlopu macierzyńskiego";
        public const string UrlopOjcowski = "Urlop ojcowski";
        public const string UrlopRodzicielski = "Urlop rodzicielski";
        public const string UrlopRodzicielskiLaczonyZPraca = "Urlop rodzicielski łączony z pracą";
        public const string UrlopWychowawczy = "Urlop wychowawczy";
        public const string UrlopZTytuluOpiekiNadDzieckiem = "Urlop z tytułu opieki nad dzieckiem";
        public const string UrlopZTytuluOpiekiNadDzieckiemGodzinowy = "Urlop z tytułu opieki nad dzieckiem godzinowy";

        // Other
        public const string NieobecnoscCalodziennaNieusprawiedliwiona = "Nieobecność całodzienna nieusprawiedliwiona";
        public const string NieobecnoscCalodziennaUsprawiedliwionaNieplatna = "Nieobecność całodzienna usprawiedliwiona niepłatna";
        public const string NieobecnoscCalodziennaUsprawiedliwionaPlatna = "Nieobecność całodzienna usprawiedliwiona płatna";
        public const string NieobecnoscNieusprawiedliwionaGodzinowa = "Nieobecność nieusprawiedliwiona godzinowa";
        public const string NieobecnoscUsprawiedliwionaGodzinowaNieplatna = "Nieobecność usprawiedliwiona godzinowa niepłatna";
        public const string NieobecnoscUsprawiedliwionaGodzinowaPlatna = "Nieobecność usprawiedliwiona godzinowa płatna";
        public const string Spoznienie = "Spóźnienie";

        //Downtime
        public const string PrzestujWPrac = "Przestój w pracy";
        public const string PrzestujWPracDlaAkordowychIprowizji = "Przestój w pracy dla wynagrodzeń akordowych i prowizji";

    }

    /// <summary>
    /// The enums are nested in a static class, so IAbsenceModel reaches EventErrorCode unqualified
    /// through using static on this class, while IEventsModel spells out
    /// AbsenceRegistrationEnums.EventErrorCode.
    /// </summary>
    public static class AbsenceRegistrationEnums
    {
        /// <summary>
        /// Values run from 1 to 6 with no member at 0, so default(AbsenceType) or an unset field
        /// holds 0, which matches no member and is not Undefined (6). The four kinds take 1 to 4,
        /// and All and Undefined follow at 5 and 6.
        /// </summary>
        public enum AbsenceType
        {
            [Description("Choroby")]
            Diseases = 1,
            [Description("Urlopy wypoczynkowe")]
            HolidayLeaves = 2,
            [Description("Urlopy związane z rodzicielstwem")]
            LeaveRelatedToParenthood = 3,
            [Description("Inne")]
            Other = 4,
            [Description("Wszystkie")]
            All = 5,
            [Description("Niezdefiniowano")]
            Undefined = 6
        };

        /// <summary>
        /// Only the first member and ERROR_IEV_RES_LIMIT_OLE have explicit values; every other
        /// member is one more than the member before it. So ERROR_IEV_MODIFIED is 1,
        /// ERROR_IEV_OVERLAP is 5, ERROR_IEV_CLOSED_REMOVE is 22 and ERROR_IEV_TEMPLATE_CLASS is
        /// 25, after which the count restarts at 50 and ends with ERROR_IEV_BLOCKED_BY_ELEMENT at
        /// 55. Inserting or moving a member before TEMPLATE_CLASS renumbers every later member of
        /// that block.
        /// </summary>
        public enum EventErrorCode : int
        {
            [Description("ok")]
            ERROR_IEV_OK            = 0,
            /// <summary>
            /// Where a member has a trailing comment, that comment states the condition more fully
            /// than its shorter Description text.
            /// </summary>
            [Description("Zdarzenie jest edytowane przez innego użytkownika lub w innym oknie.")]
            ERROR_IEV_MODIFIED,               //Instancja (wystapienie) obiektu zdarzenia jest edytowane przez innego uzytkownika lub w innym oknie.
            [Description("Brak definicji zdarzenia.")]
            ERROR_IEV_NULLDEF,                //Nie podano definicji obiektu zdarzenia.
            [Description("Brak daty początkowej zdarzenia lub data niepoprawna.")]
            ERROR_IEV_NULLPOC,                //Nie podano daty poczatkowej obiektu zdarzenia.
            [Description("Brak daty końcowej zdarzenia lub data niepoprawna.")]
            ERROR_IEV_NULLKON,                //Nie podano daty koncowej obiektu zdarzenia.
            [Description("Nie można wstawić zdarzenia, gdyż koliduje ono z innymi zdarzeniami występującymi w tym samym okresie.")]
            ERROR_IEV_OVERLAP,                //Zakres czasu obiektu zdarzenia koliduje z zakresem czasu innych obiektow zdarzen.
            /// <summary>
            /// ERROR_IEV_CLOSED_UNKNOWN and ERROR_IEV_ABORT share the same Description, so the text
            /// alone cannot tell which code occurred.
            /// </summary>
            [Description("Błąd nieudokumentowany.")]
            ERROR_IEV_CLOSED_UNKNOWN,
            [Description("Nie można wstawić zdarzenia, gdyż wchodzi ono do zamkniętego okresu kadrowego.")]
            ERROR_IEV_CLOSED_INSERT,          //Nie mozna wstawic instancji obiektu zdarzenia, poniewaz jego zakres wszedl do istejacego w bazie zamknietego okresu rozliczeniowo-kadrowego.
            [Description("Nie można przesunąć daty początkowej zdarzenia, gdyż spowodowało by to zmianę systemu wynagrodzeń w zamkniętym okresie kadrowym.")]
            ERROR_IEV_CLOSED_BEGIN,           //Nie mozna uaktualnic daty poczatkowej instancji obiektu zdarzenia, poniewaz zmienila by sie jego ostatnie rozliczenie, ktore znajduje sie w istejacym w bazie zamknietym okresie rozliczeniowo-kadrowym.
            [Description("Nie można przesunąć daty końcowej zdarzenia, gdyż spowodowało by to zmianę systemu wynagrodzeń w zamkniętym okresie kadrowym.")]
            ERROR_IEV_CLOSED_END,             //Nie mozna uaktualnic daty koncowej instancji obiektu zdarzenia, poniewaz zmienila by sie jego ostatnie rozliczenie, ktore znajduje sie w istejacym w bazie zamknietym okresie rozliczeniowo-kadrowym.
            [Description("Nie można przesunąć zdarzenia, gdyż spowodowało by to zmianę systemu wynagrodzeń w zamkniętym okresie kadrowym.")]
            ERROR_IEV_CLOSED_UPDATE,          //Nie mozna uaktualnic daty instancji obiektu zdarzenia, poniewaz zmienila by sie jego jakies rozliczenie, ktore znajduje sie w istejacym w bazie zamknietym okresie rozliczeniowo-kadrowym.
            [Description("")]
            ERROR_IEV_TIME_OUTSIDE1,
            [Description("Nie można wstawić zdarzenia, gdyż w okresie jego obowiązywania wykryto niezainicjalizowane dni.")]
            ERROR_IEV_DAY_NOTINIT,            //W okresie obiegu zdarzenia wykryto dni nie zainicjalizowane (a wymagane).
            [Description("Nie można przesunąć zdarzenia, gdyż związana z nim transakcja miałaby datę rozpoczęcia większą od niektórych rozliczeń.")]
            ERROR_IEV_DATE_TRAN,              //Dla instancji obiektu zdarzenia, ktore maja transakcje, transakcja tych instancji nie moze nastapic przed rozliczeniami (w szczegolnosci jednym, ostatnim).
            [Description("Nie można przesunąć zdarzenia, gdyż związane z nim rozliczenie miałaby datę mniejszą od daty rozpoczęcia transakcji.")]
            ERROR_IEV_DATE_PAY,               //Rozliczenie obiektu zdarzenia nie moze miec daty wczesniejszej niz transakcja jego instancji.
            [Description("Błąd nieudokumentowany.")]
            ERROR_IEV_ABORT,
            [Description("Nie można wstawić zdarzenia, gdyż może ono wystąpić tylko podczas obowiązywania umowy o pracę.")]
            ERROR_IEV_ETAT,                    //Nie mozna wstawic instancji obiektu zdarzenia, poniewaz jego zakres wyszedl poza okres zatrudnienia na umowe o prace lub wchodzi w wiele umow o prace.
            [Description("")]
            ERROR_IEV_TIME_OUTSIDE2,
            [Description("")]
            ERROR_IEV_TIME_OUTSIDE3,
            [Description("Nieznany rodzaj zdarzenia.")]
            ERROR_IEV_UNKNOWNDEF,             //Niepoprawny lub niezaimportowany obiekt zdarzenia.
            /// <summary>
            /// ERROR_IEV_RES_LIMIT_W, ERROR_IEV_RES_LIMIT_E and ERROR_IEV_RES_LIMIT_OLE carry
            /// identical Description text, as does each TYPE_CHANGE code and its _OLE twin. Mapping
            /// a description back to a member is therefore ambiguous.
            /// </summary>
            [Description("Wstawienie zdarzenia spowodowało przekroczenie limitu zasobów.")]
            ERROR_IEV_RES_LIMIT_W,
            [Description("Wstawienie zdarzenia spowodowało przekroczenie limitu zasobów.")]
            ERROR_IEV_RES_LIMIT_E,
            [Description("Nie można usunąć wystąpienia zdarzenia, gdyż wchodzi ono do zamkniętego okresu kadrowego.")]
            ERROR_IEV_CLOSED_REMOVE,          //Nie mozna usunac instancji obiektu zdarzenia, poniewaz w jego zakresie istnieja rozliczenia zapisane w istejacym w bazie zamknietym okresie rozliczeniowo-kadrowym.
            [Description("Zmiana rodzaju zdarzenia spowoduje usunięcie istniejącej transakcji. Nie można zapisać danych.")]
            ERROR_IEV_TYPE_CHANGE1,
            [Description("Zmiana rodzaju zdarzenia spowoduje usunięcie istniejącego rozliczenia transakcji. Nie można zapisać danych.")]
            ERROR_IEV_TYPE_CHANGE2,
            [Description("Nie można wstawić zdarzenia, w którym z klasy wzorców nie wybrano konkretnego wzorca pracownika.")]
            ERROR_IEV_TEMPLATE_CLASS,
            /// <summary>
            /// The explicit 50 leaves 26 to 49 unused. Casting such an integer to EventErrorCode
            /// still succeeds but yields a value that matches no member.
            /// </summary>
            [Description("Wstawienie zdarzenia spowodowało przekroczenie limitu zasobów.")]
            ERROR_IEV_RES_LIMIT_OLE   =  50,
            [Description("Zmiana rodzaju zdarzenia spowoduje usunięcie istniejącej transakcji. Nie można zapisać danych.")]
            ERROR_IEV_TYPE_CHANGE1_OLE,
            [Description("Zmiana rodzaju zdarzenia spowoduje usunięcie istniejącego rozliczenia transakcji. Nie można zapisać danych.")]
            ERROR_IEV_TYPE_CHANGE2_OLE,
            [Description("Nie można wstawić zdarzenia, gdyż w godzinach jego obowiązywania brak inicjalizacji czasem pracy.")]
            ERROR_IEV_TIME_NOTINIT,
            /// <summary>
            /// The text uses printf-style %s placeholders and an embedded line break. string.Format
            /// leaves %s untouched, so both slots stay literal unless they are replaced by other
            /// means.
            /// </summary>
            [Description("Dla pracownika %s. Nie można wczytać wartości elementu kadrowego %s zawierającej limit zasobów dla zdarzenia.\nPrawdopodobnie nie zainicjalizowano bilansu w okresie, w którym występuje zdarzenie.")]
            ERROR_IEV_RES1,         // nie udalo sie wczytac wartosci elementu zasobowego - mozliwe ze brak inicjalizacji bilansu
            /// <summary>
            /// Its Description says no message is shown for this code because the validating
            /// formula has already shown one, so the text is a note rather than a message.
            /// </summary>
            [Description("nie wyświetlamy komunikatu błędu, bo został on już wyświetlony przez formułę walidującą możliwość (lub brak możliwości) wstawienia zdarzenia")]
            ERROR_IEV_BLOCKED_BY_ELEMENT // zdarzenie blokowane przez element kadrowy
        };
    }
}

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces
{
    /// <summary>
    /// The whole-day methods take dataOd and dateDo, the hourly ones take timeFrom and timeTo, and
    /// some …WithScope methods also take an actionWithTempate dictionary. Each Can…Add or
    /// Can…Update check returns a bool and hands back an error message, a warning message, an error
    /// code and the ids of conflicting events through out parameters.
    /// </summary>
    public interface IEventsModel
    {
        /// <summary>
        /// skipEventDef defaults to null. Because the results are out parameters, an implementation
        /// must assign all four before returning, so callers can read them after a false result.
        /// </summary>
        bool CanAddEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo,
            out string errorMsg, out string warningMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds, List<int> skipEventDef = null);

        /// <summary>
        /// actionWithTempate is required and comes before the optional skipEventDef.
        /// </summary>
        bool CanAddEventWithScope(
            int dwEmpId,
            int dwEventDef,
            DateTime dataOd,
            DateTime dateDo,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            Dictionary<int, int> actionWithTempate,
            List<int> skipEventDef = null);

        bool CanAddHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo,
            out string errorMsg, out string warningMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds, List<int> skipEventDef = null);


        IEventInstance SaveEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, List<int> errorMessagesToSkip = null);

        /// <summary>
        /// Alongside the next overload, a call that passes a bare null as the fifth argument fits
        /// both List&lt;int&gt; and Dictionary&lt;int,int&gt; and fails to compile as ambiguous. A
        /// typed null, or naming errorMessagesToSkip with four positional arguments, selects this
        /// overload.
        /// </summary>
        IEventInstance SaveEventWithScope(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, List<int> errorMessagesToSkip = null);
        IEventInstance SaveEventWithScope(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, Dictionary<int, int> actionWithTempate, List<int> errorMessagesToSkip = null);
        IEventInstance SaveEvent(IEventInstance evnt, List<int> errorMessagesToSkip = null);
        IEventInstance SaveHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo, List<int> errorMessagesToSkip = null);
        /// <summary>
        /// SaveEvent returns the saved instance, whereas the SaveAndExecute… methods return only a
        /// bool.
        /// </summary>
        bool SaveAndExecuteEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo);
        bool SaveAndExecuteEvent(IEventInstance evnt);
        bool SaveAndExecuteHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo);
        bool ExecuteEvent(IEventInstance evnt);
        bool ExecuteAction(IEventInstance evnt, long defAction, bool withWindows = false);
        IEventInstance LoadEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo);
        IEventInstance LoadHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo);
        double GetWorkHours(int dwEmpId, DateTime dataOd, DateTime dateDo);
        int GetNumberOfWorkDays(int dwEmpId, DateTime dataOd, DateTime dateDo);
        bool GetEventById(long eventId, out IEventInstance instance);


        /// <summary>
        /// The singular permission checks take an event id; the plural HasPermissionTo…Events
        /// checks take none.
        /// </summary>
        bool HasPermissionToSaveEvent(int eventId);
        bool HasPermissionToExecuteEvent(int eventId);
        bool HasPermissionToSaveEvents();
        bool HasPermissionToExecuteEvents();
        /// <summary>
        /// An int argument converts implicitly to long, so RemoveEvent with an int id binds to the
        /// long overload, and a null literal binds to this one.
        /// </summary>
        bool RemoveEvent(IEventInstance instance);
        bool RemoveEvent(long instanceId);
        bool RemoveEventWithScope(IEventInstance instance);
        bool UpdateEvent(IEventInstance instance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null);
        bool UpdateEventWithScope(IEventInstance instance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null);
        bool UpdateHourlyEvent(IEventInstance instance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null);
        /// <summary>
        /// Only this whole-day update check accepts skipEventInst; CanUpdateHourlyEvent takes
        /// skipEventDef alone.
        /// </summary>
        bool CanUpdateEvent(IEventInstance instance, DateTime newBegin, DateTime newEnd,
            out string errorMsg, out string warningMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds, List<int> skipEventDef = null, List<int> skipEventInst = null);
        bool CanUpdateHourlyEvent(IEventInstance instance, DateTime newBegin, DateTime newEnd,
            out string errorMsg, out string warningMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds, List<int> skipEventDef = null);
        bool SetUnactiveAction(IEventInstance instance, List<string> actionNamesToSet);

        /// <summary>
        /// The removal check returns only a message and an error code, with no warning and no
        /// conflict list.
        /// </summary>
        bool CanRemoveEvent(long instanceId, out string errorMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode);

        DateConstraints GetDatesConstraints(IEventInstance[] instances, int empId);
        bool IsDayEnabled(DateTime date, int empId);
        bool IsInstanceSettelmentInActivePeriod(IEventInstance instance, int empId, bool isLastInstance);
        string GetAbsenceName(long eventDefId);
    }
}
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable
{
    /// <summary>
    /// Holds a value in one of four typed slots next to its HRType. The interface does not tie a
    /// given HRType to a slot, so writers and readers must agree on which slot is used.
    /// </summary>
    public interface ISummaryTableValues
    {
        PrilaDex.Payroll.Interfaces.Business.Enums.HrValueType HRType { get; set; }
        string StringValue { get; set; }
        double DoubleValue { get; set; }
        DateTime? DateValue { get; set; }
        DictionaryElement DictValue { get; set; }

    }
}

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// NoState comes first and so equals 0, the value an unset ButtonsPanelState holds; the other
    /// members follow in order with no explicit values.
    /// </summary>
    public enum ButtonsPanelState
    {
        NoState,
        PlainAdd,
        PlainEdit,
        ExtendedAdd,
        ExtendedSavedEdit,
        ExtendedConfirmedEditNoChanges,
        ExtendedConfirmedAbsenceEdited,
        ExtendedConfirmedSummaryEdited,
        ExtendedConfirmedEdit,
        ExtendedRejectedEdit,
        ExtendedRejectedToConfirm,
        Confirmed,
        NotConfirmed,
        NotSaved
    }
}
