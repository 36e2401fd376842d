using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels
{
    /// <summary>
    /// Registers the absence chosen in the category part for every employee and date range picked
    /// on the absence list, each employee through an absence model of their own. What could not be
    /// registered is listed in Messages, one line per employee and range.
    /// </summary>
    public class CollectiveAbsenceRegistrationViewModel
    {
        private readonly EventHandler closed;
        private readonly List<EmpDateRanges> ranges;
        private readonly IMainFrame mainFrame;
        private readonly IPeriodMgr periodMgr;
        private readonly Func<IAbsenceModel> modelFactory;
        private readonly Dictionary<int, string> employeeNames;
        private readonly List<Tuple<IAbsenceModel, int>> savedAbsences = new List<Tuple<IAbsenceModel, int>>();

        public string CategoryGuid { get; }
        /// <summary>The control the view model is shown in.</summary>
        public object View { get; }
        public virtual ButtonsPanelViewModel ButtonsPanel { get; set; }
        public virtual ICollectiveSubVM SubVM { get; }
        public virtual ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();

        public CollectiveAbsenceRegistrationViewModel(string guid, EventHandler closed, List<EmpDateRanges> ranges,
            ICppEmployeeMgr cppEmployeeMgr, IMainFrame mainFrame, IPeriodMgr periodMgr, Func<IAbsenceModel> model,
            ICollectiveSubVM subVm, object view)
        {
            CategoryGuid = guid;
            this.closed = closed;
            this.ranges = ranges ?? new List<EmpDateRanges>();
            this.mainFrame = mainFrame;
            this.periodMgr = periodMgr;
            modelFactory = model;
            SubVM = subVm;
            View = view;
            employeeNames = (cppEmployeeMgr.GetAllEmployess() ?? new List<IEmplData>())
                .GroupBy(x => x.id).ToDictionary(x => x.Key, x => x.First().Surname + " " + x.First().Name1);

            // Without a model for the category nothing can be executed.
            var hasPermission = model?.Invoke().HasPermissionToExecuteEvent() ?? false;
            ButtonsPanel = ViewModelSource.Create(() => new ButtonsPanelViewModel(hasPermission));
            ButtonsPanel.SetInitialState(ButtonsPanelState.PlainAdd);
            ButtonsPanel.Close += () => this.closed?.Invoke(this, EventArgs.Empty);
            ButtonsPanel.SaveAbsence += Save;
            ButtonsPanel.CanSaveAbsence += CanSave;
            ButtonsPanel.ConfirmAbsence += Confirm;
            ButtonsPanel.CanConfrimAbsence += CanSave;
        }

        public bool HasEmployee(int empId) => ranges.Any(x => x.EmpId == empId);

        /// <summary>
        /// Saving is possible once, for a chosen absence and at least one range.
        /// </summary>
        public bool CanSave() =>
            modelFactory != null && SubVM?.SelectedAbsenceType != null && !savedAbsences.Any() && ranges.Any(x => x.Ranges.Any());

        /// <summary>
        /// Saves every range it can; a range that starts before the employee's first day open to
        /// changes, or that the model refuses, is skipped with a message. True when all were saved.
        /// </summary>
        public bool Save()
        {
            Messages.Clear();
            mainFrame?.StartWaitCursors();
            try
            {
                foreach (var emp in ranges)
                {
                    var model = modelFactory();
                    model.ChangeEmp(emp.EmpId);
                    SubVM.ApplyTo(model);
                    var firstDay = periodMgr.FirstDayPossibleOperateOnEmployee(emp.EmpId);
                    foreach (var range in emp.Ranges)
                    {
                        if (range.Begin < firstDay)
                        {
                            AddMessage(emp.EmpId, range, $"okres przed {firstDay:yyyy-MM-dd} jest zamknięty");
                        }
                        else if (!model.CheckIfAbsenceCanBeSaved(range.Begin, range.End, out var message, out var errorCode, out _, SubVM.IsHourly, 0))
                        {
                            AddMessage(emp.EmpId, range, message ?? errorCode.ToString());
                        }
                        else
                        {
                            var instanceId = model.SaveAbsence(range.Begin, range.End, SubVM.IsHourly, 0);
                            if (instanceId > 0)
                                savedAbsences.Add(Tuple.Create(model, instanceId));
                            else
                                AddMessage(emp.EmpId, range, "nie zapisano");
                        }
                    }
                }
            }
            finally
            {
                mainFrame?.StopWaitCursors();
            }
            return !Messages.Any();
        }

        /// <summary>
        /// Saves first when nothing is saved yet, then confirms every saved absence.
        /// </summary>
        public bool Confirm()
        {
            if (!savedAbsences.Any() && !Save() && !savedAbsences.Any())
                return false;
            return savedAbsences.Aggregate(true, (ok, x) => x.Item1.ConfirmAbsence(x.Item2) && ok);
        }

        /// <summary>
        /// An absence removed elsewhere is dropped, so it is not confirmed.
        /// </summary>
        public void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            if (code == SigOptCodes.Delete && evInstance != null)
                savedAbsences.RemoveAll(x => x.Item2 == evInstance.IdInst);
        }

        private void AddMessage(int empId, DateRange range, string reason)
        {
            var name = employeeNames.TryGetValue(empId, out var empName) ? empName : empId.ToString();
            Messages.Add($"{name}, {range.Begin:yyyy-MM-dd} - {range.End:yyyy-MM-dd}: {reason}");
        }
    }
}
