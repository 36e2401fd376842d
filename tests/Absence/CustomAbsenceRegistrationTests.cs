using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    /// <summary>
    /// The form of a user-defined absence category, built as the registration control builds it.
    /// </summary>
    public class CustomAbsenceRegistrationTests
    {
        private const int EmpId = 7;
        private const int TrainingDefId = 90001;
        private static readonly DateTime Monday = new DateTime(2024, 3, 4);
        private readonly IUnityContainer container = new UnityContainer();
        private readonly EventMgr eventMgr;

        public CustomAbsenceRegistrationTests()
        {
            HostServices.Register(container);
            new PayrollModule(container).Initialize();
            eventMgr = (EventMgr)container.Resolve<IEventMgr>();
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).Employees.Add(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
            eventMgr.WorkDays[EmpId] = new HashSet<DateTime>(Enumerable.Range(0, 5).Select(i => Monday.AddDays(i)));
            eventMgr.DailyHours[EmpId] = 8;
        }

        private CustomAbsencesViewModel Form()
        {
            var eventDefMgr = container.Resolve<IEventDefMgr>();
            var periodMgr = container.Resolve<IPeriodMgr>();
            var eventsModel = new EventsModel(container.Resolve<IEventMgr>(), eventDefMgr, () => container.Resolve<ITimePeriod>(), periodMgr);
            Func<int, IHrDataStorage> factory = empId => new HrDataStorage(empId, () => container.Resolve<IHRMgr>(), x => { });
            var selectEmpVM = ViewModelSource.Create(() => new SelectEmployeeViewmodel(container.Resolve<ICppEmployeeMgr>()));
            selectEmpVM.SetEmployee(container.Resolve<IEmployeeMgr>().GetEmployeeById(EmpId));
            var workMgr = container.Resolve<IWorkMgr>();
            var customModel = new CustomModel(eventsModel, factory, container.Resolve<IEmployeeMgr>(), workMgr, container.Resolve<IInfoPlanPracy>(), eventDefMgr, container);
            var hrDataModel = new CustomHrDataModel(eventDefMgr, container.Resolve<IElementMgr>(), factory, container.Resolve<IAbsenceStatesRepo>(), eventsModel, periodMgr);
            var hrDataVM = ViewModelSource.Create(() => new CustomAbsenceHrDataViewModel(hrDataModel, container.Resolve<ICppHrValue>()));
            EventHandler closed = (s, e) => { };
            return ViewModelSource.Create(() => new CustomAbsencesViewModel("Szkolenia", selectEmpVM, null, customModel, container.Resolve<IMainFrame>(),
                new DateRange(Monday, Monday.AddDays(2)), workMgr, closed, new[] { Tuple.Create("Szkolenie", TrainingDefId, false) }, hrDataVM));
        }

        [Fact]
        public void UserDefinedAbsenceIsSavedUnderItsEventDefinition()
        {
            var form = Form();

            Assert.True(form.ButtonsPanel.CanSaveAbsence());
            Assert.True(form.ButtonsPanel.SaveAbsence());

            var saved = eventMgr.Events.Single();
            Assert.Equal(TrainingDefId, saved.IdDef);
            Assert.Equal(Monday.AddDays(2), saved.DataDo);
        }

    }
}
