/*
 * Tests a user-defined absence category. The test puts a training category into the global
 * dictionary store and reads it back through the dictionary storage. It then builds the custom
 * absence form for employee 7 over a Monday to Wednesday range and saves it. The form is given one
 * event definition, so the saved event must carry that definition's id and the range's end date.
 * Dispose removes the category again, since every test shares the dictionary store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    /// <summary>
    /// The form of a user-defined absence category, built as the registration control's setup
    /// builds it: the category read from the absence category dictionary, the events model and
    /// the definitions from the container.
    /// </summary>
    public class CustomAbsenceRegistrationTests : IDisposable
    {
        private const int EmpId = 7;
        private const int TrainingCategoryId = 21;
        private const int TrainingDefId = 90001;
        private static readonly DateTime Monday = AbsenceHost.Monday;
        /// <summary>
        /// Key of the absence category dictionary in the global element store, taken from the
        /// storage's name-to-id mapping.
        /// </summary>
        private static readonly Guid Categories = Guid.Parse(KipDictionaryDbStorage.NameToGuid[DictionaryName.KategorieNieobecnosci].MainId);
        private readonly AbsenceHost host = new AbsenceHost();

        public CustomAbsenceRegistrationTests()
        {
            host.AddEmployee(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
            // One active category with id 21; Form later finds it by that id through the
            // dictionary storage, not in this list directly.
            FElements.Elements[Categories] = new List<CElement>
            {
                new CElement { Id = new CIdentifier(TrainingCategoryId, Guid.NewGuid()), Title = "Szkolenia", ElementKind = new CIdentifier(1, Categories), Active = true }
            };
        }

        /// <summary>
        /// Removing the entry leaves the shared store as it was before the test.
        /// </summary>
        public void Dispose() => FElements.Elements.Remove(Categories);

        private CustomAbsencesViewModel Form()
        {
            var container = host.Container;
            // First throws if the storage returns no element with id 21.
            var category = new KipDictionaryDbStorage().Read(DictionaryName.KategorieNieobecnosci).Elements.First(x => x.ValueId == TrainingCategoryId);
            var customModel = host.CustomModel(container.Resolve<IEventsModel>());
            var hrDataModel = new CustomHrDataModel(container.Resolve<IEventDefMgr>(), container.Resolve<IElementMgr>(), customModel.StorageFactory,
                container.Resolve<IAbsenceStatesRepo>(), customModel.EventsModel, container.Resolve<IPeriodMgr>());
            var hrDataVM = ViewModelSource.Create(() => new CustomAbsenceHrDataViewModel(hrDataModel, container.Resolve<ICppHrValue>()));
            EventHandler closed = (s, e) => { };
            // The definitions list holds a single training definition with id 90001, and the third
            // item of its tuple is false.
            return ViewModelSource.Create(() => new CustomAbsencesViewModel(category.Value, host.SelectEmployee(EmpId), null, customModel, container.Resolve<IMainFrame>(),
                new DateRange(Monday, Monday.AddDays(2)), container.Resolve<IWorkMgr>(), closed, new[] { Tuple.Create("Szkolenie", TrainingDefId, false) }, hrDataVM));
        }

        [Fact]
        public void UserDefinedAbsenceIsSavedUnderItsEventDefinition()
        {
            var form = Form();

            // The form's title comes from the category's title.
            Assert.Equal("Szkolenia", form.Title);
            Assert.True(form.ButtonsPanel.CanSaveAbsence());
            Assert.True(form.ButtonsPanel.SaveAbsence());

            var saved = host.EventMgr.Events.Single();
            Assert.Equal(TrainingDefId, saved.IdDef);
            // The saved event ends on the range's last day, two days after Monday.
            Assert.Equal(Monday.AddDays(2), saved.DataDo);
        }

    }
}
