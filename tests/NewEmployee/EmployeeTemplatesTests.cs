/*
 * Exercises EmployeeTemplates against the template manager stub, whose Assigned list holds the
 * stored assignments and whose Accepts rule can refuse one. Each test prepares the stub before
 * calling Templates, which reads for employee 7 and the hire date of 15 March 2024. The assertions
 * then look at the stub's Assigned list to see what was stored, moved or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class EmployeeTemplatesTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test starts with its own
        /// empty stub.
        /// </summary>
        private readonly TemplateMgr templateMgr = new TemplateMgr();
        private static readonly DateTime Hired = new DateTime(2024, 3, 15);

        private EmployeeTemplates Templates(int empId = 7)
        {
            // 19022 is the only id on the second-try list, which the refused-template test relies
            // on.
            var templates = new EmployeeTemplates(templateMgr, new[] { 19022 });
            templates.Read(empId, Hired);
            return templates;
        }

        [Fact]
        public void TemplateIsAssignedFromTheEmploymentDateAndRemoved()
        {
            var templates = Templates();

            Assert.True(templates.Assign(501, Hired, DateTime.MaxValue));
            var assigned = templateMgr.Assigned.Single();
            Assert.Equal(7, assigned.IdEmpl);
            Assert.Equal(Hired, assigned.BeginDate);
            // An end of DateTime.MaxValue is stored as no end date.
            Assert.Null(assigned.EndDate);

            Assert.True(templates.Remove(501));
            Assert.Empty(templateMgr.Assigned);
        }

        [Fact]
        public void RefusedTemplateOfTheSecondTryListStartsNextMonth()
        {
            // Only begin dates on the 1st are accepted, so the 15 March start is refused for 501,
            // while 19022, being on the second-try list, is moved to 1 April instead.
            templateMgr.Accepts = t => t.BeginDate.Value.Day == 1;
            var templates = Templates();

            Assert.False(templates.Assign(501, Hired, DateTime.MaxValue));
            Assert.True(templates.Assign(19022, Hired, DateTime.MaxValue));
            Assert.Equal(new DateTime(2024, 4, 1), templateMgr.Assigned.Single().BeginDate);
        }

        [Fact]
        public void ChangedEmploymentDateMovesTheAssignedTemplates()
        {
            templateMgr.Assigned.Add(new TemplEmpl { IdEmpl = 7, IdTempl = 501, BeginDate = Hired });
            var templates = Templates();

            // The returned ids are those of the templates that were moved to the new date.
            Assert.Equal(new[] { 501 }, templates.UpdateBeginDateForSpecified(new DateTime(2024, 3, 20)));
            Assert.Equal(new DateTime(2024, 3, 20), templateMgr.Assigned.Single().BeginDate);
        }

        [Fact]
        public void TemplateMovedToAnOpenEndLosesItsOldEndDate()
        {
            templateMgr.Assigned.Add(new TemplEmpl { IdEmpl = 7, IdTempl = 501, BeginDate = Hired, EndDate = new DateTime(2024, 12, 31) });
            var templates = Templates();

            // Assigning an already assigned template again with an open end replaces its stored
            // end of 31 December.
            Assert.True(templates.Assign(501, new DateTime(2024, 3, 20), DateTime.MaxValue));

            Assert.Null(templateMgr.Assigned.Single().EndDate);
        }

        [Fact]
        public void TemplateDataWithoutAttributeIsReadFromTheComponent()
        {
            // With attribute id 0 the result takes the component id, 8489, for both ids.
            templateMgr.HrData[501] = new List<ITemplateHrData> { new TemplateHrData(8489, 0, 13) };

            var id = Templates().GetCorrespondingDataId(501);

            Assert.Equal(8489, id.CompId);
            Assert.Equal(8489, id.AttrId);
            Assert.Equal(13, Templates().GetCorrecpondingEventId(501));
            // 502 has no HR data in the stub.
            Assert.False(Templates().HasTemplateCorrespondingData(502));
        }

        private class TemplateHrData : ITemplateHrData
        {
            public TemplateHrData(int compId, int attrId, int eventDefId)
            {
                HrComponentId = compId;
                HrAtributeId = attrId;
                EventDefId = eventDefId;
            }

            public int HrComponentId { get; }

            public int HrAtributeId { get; }

            public int EventDefId { get; }
        }
    }
}
