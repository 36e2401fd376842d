// Stands in for the native program's calendar object (IEventMgr): each one has its own calendar
// (employee, definitions, loaded events) over the shared store of events; it refuses an absence
// that overlaps another absence of the same employee (code 5, overlap), and counts working days
// and hours from the working days and daily hours the test or run sets.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EventMgr : IEventMgr, IEventMgrUnsafe
    {
        private const int Overlap = 5;
        private readonly HashSet<long> definitions = new HashSet<long>();
        private List<EventInstance> loaded = new List<EventInstance>();
        private readonly EventStore store;
        private int calendarEmpId;

        public EventMgr(EventStore store)
        {
            this.store = store;
        }

        public List<EventInstance> Events => store.Events;

        public Dictionary<int, HashSet<DateTime>> WorkDays => store.WorkDays;

        public Dictionary<int, double> DailyHours => store.DailyHours;

        public HashSet<long> Permitted => store.Permitted;

        public void SetCalendar(int empId)
        {
            calendarEmpId = empId;
            definitions.Clear();
        }

        public void AddEventDef(long eventDefId) => definitions.Add(eventDefId);

        public void LoadEvents(DateTime dateFrom, DateTime dateTo) => LoadEvents(dateFrom, dateTo, 0);

        public void LoadEvents(DateTime dateFrom, DateTime dateTo, int mode)
        {
            loaded = Events.Where(e => e.IdPracownika == calendarEmpId && (definitions.Count == 0 || definitions.Contains(e.IdDef))
                && e.DataOd <= dateTo && dateFrom <= e.DataDo).ToList();
        }

        public int GetCount() => loaded.Count;

        public IEventInstance GetAt(int index) => loaded[index];

        public bool GetEventById(out IEventInstance instance, long instanceId)
        {
            instance = Events.FirstOrDefault(e => e.IdInst == instanceId);
            return instance != null;
        }

        public int CanAddEvent(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef)
            => Check(empId, eventDefId, dateFrom, dateTo, 0, skipEventDef, null, ref errorMsg, ref conflictedEventIds);

        public int CanAddEvent(int empId, int eventDefId, DateTime day, ITimePeriod timeFrom, ITimePeriod timeTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef)
            => Check(empId, eventDefId, At(day, timeFrom), At(day, timeTo), 0, skipEventDef, null, ref errorMsg, ref conflictedEventIds);

        public int CanAddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, Dictionary<int, int> actionWithTemplate, List<int> skipEventDef)
            => Check(empId, eventDefId, dateFrom, dateTo, 0, skipEventDef, null, ref errorMsg, ref conflictedEventIds);

        public int CanUpdateEvent(IEventInstance instance, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef, List<int> skipEventInst)
            => Check(instance.IdPracownika, instance.IdDef, instance.DataOd.Value, instance.DataDo.Value, instance.IdInst, skipEventDef, skipEventInst, ref errorMsg, ref conflictedEventIds);

        public int CanRemoveEvent(long instanceId, ref string errorMsg) => 0;

        public IEventInstance AddEvent(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip)
            => Add(empId, eventDefId, dateFrom, dateTo, errorMessagesToSkip);

        public IEventInstance AddEvent(int empId, int eventDefId, DateTime day, ITimePeriod timeFrom, ITimePeriod timeTo, List<int> errorMessagesToSkip)
            => Add(empId, eventDefId, At(day, timeFrom), At(day, timeTo), errorMessagesToSkip);

        public IEventInstance AddEvent(int empId, IEventInstance instance, List<int> errorMessagesToSkip)
            => Add(empId, (int)instance.IdDef, instance.DataOd.Value, instance.DataDo.Value, errorMessagesToSkip);

        public object AddEvent(int empId, int eventDefinitionId, DateTime dateFrom, DateTime dateTo, object eventData)
            => Add(empId, eventDefinitionId, dateFrom, dateTo, null);

        public IEventInstance AddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip)
            => Add(empId, eventDefId, dateFrom, dateTo, errorMessagesToSkip);

        public IEventInstance AddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, Dictionary<int, int> actionWithTemplate, List<int> errorMessagesToSkip)
            => Add(empId, eventDefId, dateFrom, dateTo, errorMessagesToSkip);

        public bool UpdateEvent(IEventInstance instance, List<int> errorMessagesToSkip)
        {
            string message = null;
            List<int> conflicts = null;
            int result = Check(instance.IdPracownika, instance.IdDef, instance.DataOd.Value, instance.DataDo.Value, instance.IdInst, null, null, ref message, ref conflicts);
            return Events.Contains(instance) && (result == 0 || (errorMessagesToSkip?.Contains(result) ?? false));
        }

        public bool UpdateEventWithScope(IEventInstance instance, List<int> errorMessagesToSkip) => UpdateEvent(instance, errorMessagesToSkip);

        public bool RemoveEvent(long instanceId) => Events.RemoveAll(e => e.IdInst == instanceId) > 0;

        public bool RemoveEventWithScope(long instanceId) => RemoveEvent(instanceId);

        /// <summary>
        /// Executing an event realises it: it becomes closed.
        /// </summary>
        public bool ExecutActions(IEventInstance instance, bool withWindows)
        {
            var stored = Events.FirstOrDefault(e => e.IdInst == instance.IdInst);
            if (stored != null)
            {
                stored.IsClosed = true;
            }

            return stored != null;
        }

        public bool ExecutAction(IEventInstance instance, long defAction, bool withWindows) => ExecutActions(instance, withWindows);

        public bool SetUnactiveAction(IEventInstance instance, List<string> actionNames) => Events.Any(e => e.IdInst == instance.IdInst);

        public bool HasPermissionToSaveEvent(int eventDefId) => Permitted.Contains(eventDefId);

        public bool HasPermissionToExecuteEvent(int eventDefId) => Permitted.Contains(eventDefId);

        public bool HasPermissionToSaveEvents() => Permitted.Count > 0;

        public bool HasPermissionToExecuteEvents() => Permitted.Count > 0;

        public void NumberOfDays(ref IInfoDni dayInfo, int empId, DateTime dateFrom, DateTime dateTo, int mode, bool withAbsences)
            => NumberOfDaysExt(ref dayInfo, empId, dateFrom, dateTo);

        public void NumberOfDaysExt(ref IInfoDni dayInfo, int empId, DateTime dateFrom, DateTime dateTo)
        {
            int all = (int)(dateTo.Date - dateFrom.Date).TotalDays + 1;
            int work = CountWorkDays(empId, dateFrom, dateTo);
            dayInfo = new InfoDni { Robocze = work, Wolne = all - work, RoboczeBezNieob = work, WolneBezNieob = all - work, WolneOrazNieob = all - work };
        }

        public double Godziny_pracy_w_okresie(int empId, DateTime dateFrom, DateTime dateTo)
            => CountWorkDays(empId, dateFrom, dateTo) * (DailyHours.TryGetValue(empId, out var hours) ? hours : 0);

        public int GetEventActionCount(int instanceId) => Events.FirstOrDefault(e => e.IdInst == instanceId)?.Actions.Count ?? 0;

        public IEventAction GetEventAction(int instanceId, int index) => Events.FirstOrDefault(e => e.IdInst == instanceId)?.Actions.ElementAtOrDefault(index);

        private int CountWorkDays(int empId, DateTime dateFrom, DateTime dateTo)
            => WorkDays.TryGetValue(empId, out var days) ? days.Count(d => dateFrom.Date <= d && d <= dateTo.Date) : 0;

        private int Check(int empId, long eventDefId, DateTime dateFrom, DateTime dateTo, int ownId, List<int> skipEventDef, List<int> skipEventInst, ref string errorMsg, ref List<int> conflicts)
        {
            conflicts = Events.Where(e => IsAbsence(eventDefId) && IsAbsence(e.IdDef) && e.IdPracownika == empId && e.IdInst != ownId
                    && !(skipEventDef?.Contains((int)e.IdDef) ?? false) && !(skipEventInst?.Contains(e.IdInst) ?? false)
                    && e.DataOd <= dateTo && dateFrom <= e.DataDo)
                .Select(e => e.IdInst).ToList();
            if (conflicts.Count == 0)
            {
                return 0;
            }

            errorMsg = "Zdarzenie koliduje z innymi zdarzeniami w tym samym okresie.";
            return Overlap;
        }

        private IEventInstance Add(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip)
        {
            string message = null;
            List<int> conflicts = null;
            int result = Check(empId, eventDefId, dateFrom, dateTo, 0, null, null, ref message, ref conflicts);
            if (result != 0 && !(errorMessagesToSkip?.Contains(result) ?? false))
            {
                return null;
            }

            var instance = new EventInstance
            {
                IdInst = Events.Count == 0 ? 1 : Events.Max(e => e.IdInst) + 1,
                IdPracownika = empId,
                IdDef = eventDefId,
                DataOd = dateFrom,
                DataDo = dateTo,
                GodzinaOd = dateFrom.Hour,
                MinutaOd = dateFrom.Minute,
                GodzinaDo = dateTo.Hour,
                MinutaDo = dateTo.Minute
            };
            Events.Add(instance);
            return instance;
        }

        private static bool IsAbsence(long eventDefId) => AbsenceMappings.EventsIds.ContainsValue((int)eventDefId);

        private static DateTime At(DateTime day, ITimePeriod time) => day.Date.AddHours(time.Godziny).AddMinutes(time.Minuty);

        private class InfoDni : IInfoDni, IInfoDniUnsafe
        {
            public int Robocze { get; set; }

            public int Wolne { get; set; }

            public int RoboczeBezNieob { get; set; }

            public int WolneBezNieob { get; set; }

            public int WolneOrazNieob { get; set; }
        }
    }
}
