/*
 * Wraps the native event manager for one employee and keeps a list of event instances: LoadEvents
 * refills it for a date span, assigning adds the new instance, removing drops the ones the manager
 * removed. Lookups by definition and date read only this list, so LoadEvents must run first, and
 * events changed elsewhere stay unseen until the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// The employee's HR events through the native event manager: the events of the last loaded
    /// period are kept and the assigned or removed ones follow in them.
    /// </summary>
    public class EmployeeEvents : IEmployeeEvents
    {
        private readonly int empId;
        private readonly IEventMgr eventMgr;
        private readonly IEventDefMgr eventDefMgr;
        private readonly ISageMessageBoxService messageBoxService;
        private readonly List<IEventInstance> loaded = new List<IEventInstance>();

        public EmployeeEvents(int empId, IEventMgr eventMgr, IEventDefMgr eventDefMgr, ISageMessageBoxService messageBoxService)
        {
            this.empId = empId;
            this.eventMgr = eventMgr;
            this.eventDefMgr = eventDefMgr;
            this.messageBoxService = messageBoxService;
        }

        public void LoadEvents(DateTime dateFrom, DateTime dateTo)
        {
            // The manager is pointed at this employee before loading; the list is then cleared and
            // refilled from the manager's results.
            eventMgr.SetCalendar(empId);
            eventMgr.LoadEvents(dateFrom, dateTo);
            loaded.Clear();
            for (int i = 0; i < eventMgr.GetCount(); i++)
            {
                loaded.Add(eventMgr.GetAt(i));
            }
        }

        public Dictionary<int, string> GetLoadedEventDefIds(bool onlyExetued = false)
        {
            // Distinct is needed because ToDictionary throws on a repeated key; a definition the
            // manager can't find maps to a null name, and with the flag set only closed instances
            // count.
            return loaded
                .Where(x => !onlyExetued || x.IsClosed)
                .Select(x => (int)x.IdDef)
                .Distinct()
                .ToDictionary(x => x, x => eventDefMgr.GetEventById(x)?.Nazwa);
        }

        public bool AssignAndExecuteEvent(int eventDefId, DateTime from, DateTime to, params string[] actionsToDezactivate)
        {
            // A null instance shows an error and returns false without touching the list.
            var instance = eventMgr.AddEvent(empId, eventDefId, from, to, new List<int>());
            if (instance == null)
            {
                messageBoxService.ShowError($"Nie można dodać zdarzenia {eventDefMgr.GetEventById(eventDefId)?.Nazwa ?? eventDefId.ToString()} od {from:yyyy-MM-dd}.");
                return false;
            }

            // Kept in the list so later lookups by date find it without reloading.
            loaded.Add(instance);
            return Execute(instance, actionsToDezactivate);
        }

        public bool ExecuteExistingEvent(int eventDefId, DateTime date, params string[] actionsToDezactivate)
        {
            // Uses the first loaded instance of the definition whose range holds the date; none
            // gives false.
            var instance = LoadedAt(eventDefId, date).FirstOrDefault();
            return instance != null && Execute(instance, actionsToDezactivate);
        }

        public void RemoveEvent(int eventDefId, DateTime anyEventDate)
        {
            // ToList copies the matches because the loop removes from the list; an instance the
            // manager fails to remove stays in it.
            foreach (var instance in LoadedAt(eventDefId, anyEventDate).ToList())
            {
                if (eventMgr.RemoveEvent(instance.IdInst))
                {
                    loaded.Remove(instance);
                }
            }
        }

        public IEnumerable<DateRange> GetLoadedEventRanges(int eventDefId)
        {
            return loaded.Where(x => x.IdDef == eventDefId).Select(Range).ToList();
        }

        private bool Execute(IEventInstance instance, string[] actionsToDezactivate)
        {
            // Actions are deactivated only when some are named, before the instance's actions are
            // executed.
            if (actionsToDezactivate != null && actionsToDezactivate.Length > 0)
            {
                eventMgr.SetUnactiveAction(instance, actionsToDezactivate.ToList());
            }

            return eventMgr.ExecutActions(instance, false);
        }

        private IEnumerable<IEventInstance> LoadedAt(int eventDefId, DateTime date)
        {
            return loaded.Where(x => x.IdDef == eventDefId && Range(x).Contains(date));
        }

        private static DateRange Range(IEventInstance instance)
        {
            // Open ends become MinValue or MaxValue, so an event with no end date has a range
            // reaching DateTime.MaxValue.
            return new DateRange(instance.DataOd ?? DateTime.MinValue, instance.DataDo ?? DateTime.MaxValue);
        }
    }
}
