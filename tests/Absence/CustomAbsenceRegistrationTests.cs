using System;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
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
        private static readonly DateTime Monday = AbsenceHost.Monday;
        private readonly AbsenceHost host = new AbsenceHost();

        public CustomAbsenceRegistrationTests()
        {
            host.AddEmployee(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
        }

        private CustomAbsencesViewModel Form()
        {
            var container = host.Container;
            var customModel = host.CustomModel();
            var hrDataModel = new CustomHrDataModel(container.Resolve<IEventDefMgr>(), container.Resolve<IElementMgr>(), customModel.StorageFactory,
                container.Resolve<IAbsenceStatesRepo>(), customModel.EventsModel, container.Resolve<IPeriodMgr>());
            var hrDataVM = ViewModelSource.Create(() => new CustomAbsenceHrDataViewModel(hrDataModel, container.Resolve<ICppHrValue>()));
            EventHandler closed = (s, e) => { };
            return ViewModelSource.Create(() => new CustomAbsencesViewModel("Szkolenia", host.SelectEmployee(EmpId), null, customModel, container.Resolve<IMainFrame>(),
                new DateRange(Monday, Monday.AddDays(2)), container.Resolve<IWorkMgr>(), closed, new[] { Tuple.Create("Szkolenie", TrainingDefId, false) }, hrDataVM));
        }

        [Fact]
        public void UserDefinedAbsenceIsSavedUnderItsEventDefinition()
        {
            var form = Form();

            Assert.True(form.ButtonsPanel.CanSaveAbsence());
            Assert.True(form.ButtonsPanel.SaveAbsence());

            var saved = host.EventMgr.Events.Single();
            Assert.Equal(TrainingDefId, saved.IdDef);
            Assert.Equal(Monday.AddDays(2), saved.DataDo);
        }

    }
}
