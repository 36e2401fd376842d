/*
 * Keeps the wizard's list of employment-history entries in step with the flat list of component
 * values stored under id 8382 in the parent view model. Each entry owns one packet id. Adding an
 * entry splits its date span into work stages around its vacation ranges, and appends one value
 * for each stage and one for each vacation. Removing an entry deletes the values of its packet. A
 * reload rebuilds each entry's vacation ranges and start date from those values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class RangeDate
    {
        public virtual DateTime? From { get; set; }
        public virtual DateTime? To { get; set; }

        /// <summary>
        /// Both ends are formatted as dd-MM-yyyy, and a null end adds an empty string, so From null
        /// with To 5 March 2020 gives " - 05-03-2020".
        /// </summary>
        public virtual string RangeText
        {
            get
            {
                return From?.ToString("dd-MM-yyyy") + " - " + To?.ToString("dd-MM-yyyy");
            }
        }

        /// <summary>
        /// The copy is made through ViewModelSource.Create, so it is a DevExpress POCO proxy like
        /// the other bindable instances.
        /// </summary>
        public RangeDate Copy()
        {
            return ViewModelSource.Create(() => new RangeDate { From = From, To = To });
        }
    }

    public class EmpHistories : ComponenItemsViewModel<EmpHistory>
    {
        /// <summary>
        /// This works only while the parent given to the constructor is an
        /// EmploymentHistoryViewModel, because the cast throws otherwise.
        /// </summary>
        private EmploymentHistoryViewModel parentEmpHistoryVM { get { return (EmploymentHistoryViewModel)parentVm; } }
        /// <summary>
        /// This is the parent's shared list of every work and vacation value for all entries, so
        /// adding to it or removing from it changes what the parent saves.
        /// </summary>
        private List<WizardComponentValue> workHistoryCompValues { get { return parentVm.multipleComponent[8382]; } }

        public EmpHistories(int compId, BaseVmAsDictAndDataStorage parentVm)
            : base(compId, parentVm)
        {
        }

        public override void OnRemovedFromCollection(VmItem item)
        {
            var packetId = ((EmpHistory)item).Component.PacketId;
            // ToArray runs both queries first because they filter the same list the loop removes
            // from, and removing during that enumeration would throw.
            var closedVacationToRemove = parentEmpHistoryVM.GetAllWorkBreakComponentsFromPacket(packetId, isBreak: false).ToArray();
            var unpaidVactionToRemove = parentEmpHistoryVM.GetAllWorkBreakComponentsFromPacket(packetId, isBreak: true).ToArray();

            foreach (var unpaidVaction in closedVacationToRemove.Concat(unpaidVactionToRemove))
            {
                workHistoryCompValues.Remove(unpaidVaction);
            }
        }

        public override void Initialize(IEnumerable<WizardComponentValue> components, bool reloadValues)
        {
            base.Initialize(components, reloadValues);

            if(!reloadValues)
                return;

            // On reload each item holds a copy of its packet's last work stage. Its vacation
            // ranges and flag are therefore recomputed from the packet's vacation values, and its
            // Begin is reset from the stage that ends earliest.
            foreach (var empHistory in AddedItems.Cast<EmpHistory>())
            {
                var packetId = empHistory.Component.PacketId;
                var vacationsRanges = parentEmpHistoryVM.GetAllWorkBreakComponentsFromPacket(packetId, isBreak: true)
                    .Select(x => new RangeDate { From = x.Begin, To = x.End });

                empHistory.VacationRanges = vacationsRanges.ToObservableCollection();

                empHistory.Component.Begin =
                    parentEmpHistoryVM.GetFisrWorkComponentFromPacket(packetId).Begin;

                empHistory.UnpaidVacation = vacationsRanges.Any();
                empHistory.RaisePropertyChanged(x => x.From);
            }
        }

        public override void OnAddedToCollection(VmItem item)
        {
            var empHistory = (EmpHistory)item;
            var begin = empHistory.Component.Begin;
            var end = empHistory.Component.End;

            var alldaysRange = GetDaysFromRange(begin, end);
            var vacationDays = empHistory.VacationRanges.SelectMany(x => GetDaysFromRange(x.From?? DateTime.MinValue, x.To?? DateTime.MaxValue));

            // Except also drops duplicate days. Example: a span of 1–10 January with a vacation on
            // 4–5 January leaves 1–3 and 6–10, which become two work stages.
            var workDays = alldaysRange.Except(vacationDays);
            var workRanges = ToRanges(workDays);

            // Ustaw Id pakietu na ostatni + 1
            var packetId = (workHistoryCompValues.Select(x => x.PacketId).OrderBy(x => x).LastOrDefault()) + 1;
            // An empty list gives 0 + 1 = 1, and a negative highest id is also forced to 1.
            // Example: ids 1, 2 and 3 give 4.
            if (packetId <= 0)
                packetId = 1;
            empHistory.Component.PacketId = packetId;

            foreach (var workRange in workRanges.OrderBy(x => x.Begin))
            {
                // Each stage copies the entry's component, so it carries the new packet id, and it
                // differs only in its dates and its 14363 value.
                var stageComp = empHistory.Component.Copy();
                stageComp.Begin = workRange.Begin;
                stageComp.End = workRange.End;
                stageComp.SetHrData(14363, parentVm.GetDict(DictionaryName.RodzajePracyPrzerwy).FirstOrDefault(x => x.Value == "praca"));
                workHistoryCompValues.Add(stageComp);
            }

            foreach (var vacationRange in empHistory.VacationRanges.OrderBy(x => x.From))
            {
                var unpaidVacationComp = empHistory.Component.Copy();
                unpaidVacationComp.Begin = vacationRange.From ?? DateTime.MinValue;
                unpaidVacationComp.End = vacationRange.To ?? DateTime.MaxValue;
                unpaidVacationComp.SetHrData(14363, parentVm.GetDict(DictionaryName.RodzajePracyPrzerwy).FirstOrDefault(x => x.Value == "urlop bezpłatny"));
                unpaidVacationComp.SetHrData(14364, empHistory.Seniorities.FirstOrDefault(x => x.Attribute == "NNNN"));

                workHistoryCompValues.Add(unpaidVacationComp);
            }

            // A fresh, initialized item becomes ItemUnderEdit, which clears the editor for the
            // next entry.
            var newItem = CreateNewItem();
            newItem.Initialize();

            ItemUnderEdit = newItem;
        }

        /// <summary>
        /// Lists every day from start to end inclusive, using whole days of the difference, so 1 to
        /// 3 January gives three days. An end one day earlier than the start gives nothing, and an
        /// end two or more days earlier makes Enumerable.Range throw.
        /// </summary>
        IEnumerable<DateTime> GetDaysFromRange(DateTime start, DateTime end)
        {
            return Enumerable
                   .Range(0, 1 + end.Subtract(start).Days)
                   .Select(offset => start.AddDays(offset));
        }

        /// <summary>
        /// Merges sorted days into runs of consecutive dates and yields each run when a gap
        /// appears, plus the last run after the loop. Example: 1, 2, 3, 6 and 7 January give 1–3
        /// and 6–7. Empty input yields nothing.
        /// </summary>
        IEnumerable<Payroll.Interfaces.Business.DateRange> ToRanges(IEnumerable<DateTime> days)
        {
            var range = new List<DateTime>();

            foreach (var workDay in days.OrderBy(x => x))
            {
                if (!range.Any() || workDay == range.Last().AddDays(1))
                {
                    range.Add(workDay);
                }
                else
                {
                    yield return new Payroll.Interfaces.Business.DateRange(range.First(), range.Last());
                    range.Clear();
                    range.Add(workDay);
                }
            }
            if (range.Any())
                yield return new Payroll.Interfaces.Business.DateRange(range.First(), range.Last());
        }
    }
}
