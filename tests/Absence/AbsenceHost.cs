using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;

namespace PrilaDex.Tests.Absence
{
    /// <summary>
    /// The payroll start on the host stand-ins as the absence registration runs on it; the
    /// employees the test adds work Monday to Friday of the week of <see cref="Monday"/>, eight
    /// hours a day.
    /// </summary>
    public class AbsenceHost
    {
        public static readonly DateTime Monday = new DateTime(2024, 3, 4);

        public AbsenceHost()
        {
            HostServices.Register(Container);
            new PayrollModule(Container).Initialize();
            EventMgr = (EventMgr)Container.Resolve<IEventMgr>();
        }

        public IUnityContainer Container { get; } = new UnityContainer();

        public EventMgr EventMgr { get; }

        public void AddEmployee(EmplData employee)
        {
            ((EmployeeMgr)Container.Resolve<IEmployeeMgr>()).Employees.Add(employee);
            EventMgr.WorkDays[employee.id] = new HashSet<DateTime>(Enumerable.Range(0, 5).Select(i => Monday.AddDays(i)));
            EventMgr.DailyHours[employee.id] = 8;
        }

        /// <summary>
        /// Puts a row for the whole current year into the employee's HR component.
        /// </summary>
        public void SetHrRow(int empId, int compId, int[] attrIds, params string[] values)
        {
            ((HRMgr)Container.Resolve<IHRMgr>()).Component(empId, compId, attrIds).AddRow(new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year, 12, 31), values);
        }

        /// <summary>
        /// The employee picker of a registration form, with the employee picked.
        /// </summary>
        public SelectEmployeeViewmodel SelectEmployee(int empId)
        {
            var selectEmpVM = ViewModelSource.Create(() => new SelectEmployeeViewmodel(Container.Resolve<ICppEmployeeMgr>()));
            selectEmpVM.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById(empId));
            return selectEmpVM;
        }

        /// <summary>
        /// The model of a user-defined absence, as the registration controls build it: over its
        /// own events model (the collective one) or the one given (the single one's, from the
        /// container).
        /// </summary>
        public CustomModel CustomModel(IEventsModel eventsModel = null)
        {
            var eventDefMgr = Container.Resolve<IEventDefMgr>();
            var periodMgr = Container.Resolve<IPeriodMgr>();
            Func<int, IHrDataStorage> storageFactory = empId => new HrDataStorage(empId, () => Container.Resolve<IHRMgr>(), x => { });
            return new CustomModel(eventsModel ?? new EventsModel(Container.Resolve<IEventMgr>(), eventDefMgr, () => Container.Resolve<ITimePeriod>(), periodMgr),
                storageFactory, Container.Resolve<IEmployeeMgr>(), Container.Resolve<IWorkMgr>(), Container.Resolve<IInfoPlanPracy>(), eventDefMgr, Container);
        }
    }
}
