/*
 * Keeps an employee's events in memory for the wizard tests: one list that Add,
 * AssignAndExecuteEvent and RemoveEvent change and the query methods read. Both execute methods
 * always report success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Tests.NewEmployee
{
    /// <summary>
    /// An employee's HR events as the test puts them in (definition id, name, range); assigning
    /// and removing change them.
    /// </summary>
    internal class EmployeeEventsLog : IEmployeeEvents
    {
        public List<Tuple<int, string, DateRange>> Events { get; } = new List<Tuple<int, string, DateRange>>();

        /// <summary>
        /// Each assigned event id with the action names it was asked to deactivate, in call order.
        /// </summary>
        public List<Tuple<int, string[]>> Deactivated { get; } = new List<Tuple<int, string[]>>();

        public void Add(int defId, DateTime from, DateTime to, string name = null)
        {
            // An event without a name is labelled "Zdarzenie " followed by its id, for example
            // "Zdarzenie 13".
            Events.Add(Tuple.Create(defId, name ?? "Zdarzenie " + defId, new DateRange(from, to)));
        }

        public void LoadEvents(DateTime dateFrom, DateTime dateTo)
        {
        }

        public Dictionary<int, string> GetLoadedEventDefIds(bool onlyExetued = false)
        {
            // Gives one entry per id with the first name stored for it; the onlyExetued flag is
            // ignored.
            return Events.GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
        }

        public bool AssignAndExecuteEvent(int eventDefId, DateTime from, DateTime to, params string[] actionsToDezactivate)
        {
            Add(eventDefId, from, to);
            Deactivated.Add(Tuple.Create(eventDefId, actionsToDezactivate));
            return true;
        }

        /// <summary>
        /// Reports success without recording anything.
        /// </summary>
        public bool ExecuteExistingEvent(int eventDefId, DateTime date, params string[] actionsToDezactivate)
        {
            return true;
        }

        public void RemoveEvent(int eventDefId, DateTime anyEventDate)
        {
            // Removes every entry of that definition whose range contains the given date, leaving
            // the definition's other ranges in place.
            Events.RemoveAll(x => x.Item1 == eventDefId && x.Item3.Contains(anyEventDate));
        }

        public IEnumerable<DateRange> GetLoadedEventRanges(int eventDefId)
        {
            // The query is deferred, so it reflects the list as it stands when it is enumerated.
            return Events.Where(x => x.Item1 == eventDefId).Select(x => x.Item3);
        }
    }
}
