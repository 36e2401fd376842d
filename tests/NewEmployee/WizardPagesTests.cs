/*
 * Exercises the new-employee wizard's page view models and hire events against the stub host. Each
 * page is created through ViewModelSource and loaded with the component ids configured for its
 * title and any dictionary options. The tests then edit it through its properties and inspect,
 * attribute by attribute, the component values ReadWizardHrData builds from the edits. The hire
 * tests drive HireEvents over a lazily created EmployeeEvents for employee 7 and check the events
 * left in the event manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class WizardPagesTests
    {
        private static readonly DateTime Hired = new DateTime(2024, 3, 1);

        // The message box service (WPF) does not load under Mono; these paths show no message.
        private readonly ISageMessageBoxService messages = null;

        /// <summary>
        /// Writes the page's components into it as the wizard model does: empty single values,
        /// and the given multiple values.
        /// </summary>
        private static T Load<T>(T page, string title, Dictionary<int, HrDataComponentValue[]> multiple = null, params DictionaryElement[] dict)
            where T : BaseVmAsDictAndDataStorage
        {
            // MultipleValues given by the caller are kept as they are, and components listed there
            // are skipped when single values are made, so each configured component lands in
            // exactly one of the two maps.
            var data = new WizardHrData { EmpId = 7, MultipleValues = multiple ?? new Dictionary<int, HrDataComponentValue[]>() };
            foreach (var compId in WizardConfiguration.PageTitleToCompIds[title].Where(x => !data.MultipleValues.ContainsKey(x)))
            {
                // Component 8489 starts on Hired and every other single value on
                // DateTime.MinValue; all of them are open-ended.
                data.SingleValues[compId] = HrDataComponentValue.CreateForUpdate(compId, new DateRange(compId == 8489 ? Hired : DateTime.MinValue, DateTime.MaxValue));
            }

            // Elements are grouped by dictionary name and folded into one KipDictionary per name,
            // so two options of the same dictionary reach the page in a single Save call.
            foreach (var group in dict.GroupBy(x => x.DictName))
            {
                page.Save(group.Aggregate(new KipDictionary(group.Key), (d, e) => d.AddOrUpdateOption(e)));
            }

            // The dictionaries reach the page before the HR data does.
            page.SaveWizardHrData(data);
            return page;
        }

        private static HrDataComponentValue School(DateTime? end, int level)
        {
            // A read-only School row that starts five years before Hired and ends on end, or never
            // when end is null; its education level is element level of dictionary 40, and level
            // is also passed as the fourth argument.
            return HrDataComponentValue.CreateForRead((int)HrDataComponentId.School,
                new[] { new HrDataAttribute(new HrDataId((int)HrDataComponentId.School, HrDataNames.EducationLevel, HrValueType.Dict), HrDataValue.From(40, level)) },
                new DateRange(Hired.AddYears(-5), end ?? DateTime.MaxValue), level, false);
        }

        private static HrDataValue Value(WizardHrData data, int compId, int attrId)
        {
            // Single throws unless the component has exactly one attribute with the given id.
            return data.SingleValues[compId].Attributes.Single(x => x.DataId.AttrId == attrId).Value;
        }

        [Fact]
        public void EducationLevelComesFromTheSchoolStillAttended()
        {
            // Two schools: level 3 with no end, still attended, and level 2 that ended a year
            // before Hired; HighestEducationLevel starts empty, so the page must derive it.
            var page = Load(ViewModelSource.Create(() => new EducationViewModel(messages)), NewEmployeeResources.EducationStepTitle,
                new Dictionary<int, HrDataComponentValue[]>
                {
                    [(int)HrDataComponentId.School] = new[] { School(null, 3), School(Hired.AddYears(-1), 2) },
                    [(int)HrDataComponentId.HighestEducationLevel] = new HrDataComponentValue[0]
                },
                new DictionaryElement(DictionaryName.Wyksztalcenia, "średnie", 40, 2), new DictionaryElement(DictionaryName.Wyksztalcenia, "wyższe", 40, 3));

            var level = page.ReadWizardHrData(new int[0]).MultipleValues[(int)HrDataComponentId.HighestEducationLevel].Single();

            // The level is taken from the open-ended school (3), not from the one that ended (2),
            // though both levels are options of the loaded dictionary.
            Assert.Equal(3, level.Attributes.Single(x => x.DataId.AttrId == HrDataNames.EducationLevel).Value.ElementId);
        }

        [Fact]
        public void EmploymentPageSavesNormsAndTheAmountOfItsPaymentType()
        {
            // EmploymentViewModel gets EmployeeTemplates over a stub TemplateMgr with no template
            // ids, and null for its other dependencies apart from the message service.
            var page = Load(ViewModelSource.Create(() => new EmploymentViewModel(new EmployeeTemplates(new TemplateMgr(), new int[0]), null, messages, null, null, null)),
                NewEmployeeResources.EmploymentStepTitle, null,
                new DictionaryElement(DictionaryName.CzestotliwosciWynagrodzenia, "stała kwota", 30, 1), new DictionaryElement(DictionaryName.CzestotliwosciWynagrodzenia, "stawka godzinowa", 30, 2));
            // Last picks the second option loaded for dictionary 30, element 2.
            page.SelectedPaymentType = page.PaymentTypes.Last();
            page.PaymentValue = 35;
            page.DailyNorm = "7:30";
            page.BankAccount = "61 1090 1014 0000 0712 1981 2875";
            // The two account numbers differ only in their last digit; the first sets
            // BankAccountError and the second clears it.
            Assert.NotNull(page.BankAccountError);
            page.BankAccount = "61 1090 1014 0000 0712 1981 2874";
            Assert.Null(page.BankAccountError);

            var data = page.ReadWizardHrData(new int[0]);

            // The daily norm 7:30 is stored as 7.5 in component 14516, and component 14527 gets
            // 37.5, five times that value (7.5 × 5).
            Assert.Equal(7.5, Value(data, 14516, 14516).DoubleValue);
            Assert.Equal(37.5, Value(data, 14527, 14527).DoubleValue);
            // The amount 35 goes to attribute 8528 of component 8489, while attribute 13465 of the
            // same component stays 0.
            Assert.Equal(35, Value(data, 8489, 8528).DoubleValue);
            Assert.Equal(0, Value(data, 8489, 13465).DoubleValue);

            // An out-of-range norm such as 25:00 is not stored: the value read back becomes 8, not
            // the earlier 7.5, and the page shows the daily-norm error.
            page.DailyNorm = "25:00";
            Assert.Equal(8, Value(page.ReadWizardHrData(new int[0]), 14516, 14516).DoubleValue);
            Assert.Equal(NewEmployeeResources.Emp_FillCorectdailyNorm, page.DailyNormError);
        }

        [Fact]
        public void ContractTypePickedIsReadBack()
        {
            var page = Load(ViewModelSource.Create(() => new EmploymentViewModel(new EmployeeTemplates(new TemplateMgr(), new int[0]), null, messages, null, null, null)),
                NewEmployeeResources.EmploymentStepTitle, null, new DictionaryElement(DictionaryName.RodzajeUmowy, "czas określony", 1, 2, "2"));

            // The one contract type loaded is element 2 of dictionary 1 with code "2"; picking it
            // gives ValueId 2 and no error.
            page.SelectedContractType = page.ContractTypes.Single();

            Assert.Equal(2, page.SelectedContractType?.ValueId);
            Assert.Null(page.SelectedContractTypeError);
        }

        [Fact]
        public void WorkingTimeWithAWholePartIsReportedAsAboveOne()
        {
            var page = Load(ViewModelSource.Create(() => new EmploymentViewModel(new EmployeeTemplates(new TemplateMgr(), new int[0]), null, messages, null, null, null)),
                NewEmployeeResources.EmploymentStepTitle);

            // The decimal-comma input 1,5 is rewritten as the fraction 3/2 when the field loses
            // focus and, being above one, sets the greater-than-one error; a whole 3 gets the same
            // error.
            page.WorkingTime.WorkingTime = "1,5";
            page.WorkingTime.WorkingTimeLostFocus();
            Assert.Equal("3/2", page.WorkingTime.WorkingTime);
            Assert.Equal(NewEmployeeResources.Emp_NumberGreaterThanOne, page.WorkingTime.WorkingTimeError);

            page.WorkingTime.WorkingTime = "3";
            page.WorkingTime.WorkingTimeLostFocus();
            Assert.Equal(NewEmployeeResources.Emp_NumberGreaterThanOne, page.WorkingTime.WorkingTimeError);
        }

        [Fact]
        public void SchoolEditedAfterAnotherWasDeletedIsPutBack()
        {
            var page = Load(ViewModelSource.Create(() => new EducationViewModel(messages)), NewEmployeeResources.EducationStepTitle,
                new Dictionary<int, HrDataComponentValue[]>
                {
                    [(int)HrDataComponentId.School] = new[] { School(null, 3), School(Hired.AddYears(-1), 2) },
                    [(int)HrDataComponentId.HighestEducationLevel] = new HrDataComponentValue[0]
                });
            // The second added school is put in edit, the first is deleted, and then the edited
            // one is added again; exactly one added item must remain.
            var edited = page.Schools.AddedItems[1];
            page.Schools.EditAddedItem(edited);
            page.Schools.DeleteItem(page.Schools.AddedItems[0]);

            edited.AddItem();

            Assert.Single(page.Schools.AddedItems);
        }

        [Fact]
        public void HireMadeThroughTheEventManagerIsSeenAndUndone()
        {
            // EmployeeEvents is created lazily over an EventMgr on a new EventStore; HireEvents
            // shares the same Lazy, so events added through it are seen by hire.
            var eventMgr = new EventMgr(new EventStore());
            var events = new Lazy<IEmployeeEvents>(() => new EmployeeEvents(7, eventMgr, new EventDefMgr(), messages));
            var hire = new HireEvents(events, null, messages);

            // Event definition 13, assigned and executed on Hired, counts as a hire on that date;
            // UnHireEmployee removes it and leaves the manager with no events.
            Assert.True(events.Value.AssignAndExecuteEvent(13, Hired, Hired, "Szkolenie BHP"));
            Assert.True(hire.IsHired(Hired));

            Assert.True(hire.UnHireEmployee(Hired));
            Assert.Empty(eventMgr.Events);
            Assert.False(hire.IsHired(Hired));
        }

        [Fact]
        public void HireOnAnIndefiniteContractAddsItsEventAndAgreementOnTheOneDate()
        {
            // Services come from HostServices registered into a new Unity container, and
            // EmployeeEvents is resolved from it lazily.
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var events = new Lazy<IEmployeeEvents>(() => new EmployeeEvents(7, container.Resolve<IEventMgr>(), container.Resolve<IEventDefMgr>(), messages));

            // Hiring with null as the second argument and payment option element 1 must leave
            // closed events of definitions 13 and 14, in that order, both starting on Hired.
            Assert.True(new HireEvents(events, null, messages).HireEmployee(Hired, null, new DictionaryElement("stała kwota", 1)));

            Assert.Equal(new[] { 13, 14 }, ((EventMgr)container.Resolve<IEventMgr>()).Events.Where(x => x.IsClosed && x.DataOd == Hired).Select(x => (int)x.IdDef));
        }
    }
}
