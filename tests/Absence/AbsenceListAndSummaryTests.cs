/*
 * Covers two parts of the absence list and registration that need no host. The first is the date
 * range of the list, which snaps dates to whole months. The second is the summary table, which
 * reads benefit rows from an HR component in HRMgr and writes an edited cell back into the row it
 * came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class AbsenceListAndSummaryTests
    {
        [Fact]
        public void ListDateRangeSnapsToWholeMonthsAndFlagsABeginAfterTheEnd()
        {
            var range = ViewModelSource.Create(() => new DataRangeListViewModel());
            bool changed = false;
            range.AbsenceDateSelectionChanged += (s, e) => changed = true;

            // Sets a mid-March begin and then a mid-February end, so the begin ends up after the
            // end.
            range.AbsenceBeginDate = new DateTime(2024, 3, 17);
            range.AbsenceEndDate = new DateTime(2024, 2, 10);

            Assert.Equal(new DateTime(2024, 3, 1), range.AbsenceBeginDate);
            // The begin snaps to the first of its month and the end to the last; 2024 is a leap
            // year, so February ends on the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), range.AbsenceEndDate);
            Assert.True(range.IsDateErrorVisible);
            Assert.True(changed);
        }

        [Fact]
        public void SummaryTableShowsTheBenefitRowsAndWritesAnEditedCellBack()
        {
            var hrMgr = new HRMgr();
            // Employee 7, component 15571, with attribute 14304 first and 8427 second, matching
            // the order of the values in AddRow.
            var component = hrMgr.Component(7, 15571, 14304, 8427);
            // Marks attribute 14304 as numeric, so its cell gives a DoubleValue of 80 rather than
            // text.
            component.Types[14304] = HrValueType.Numeric;
            component.AddRow(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10), "80", "Ola");
            component.AddRow(new DateTime(2024, 4, 1), new DateTime(2024, 4, 10), "80", "Ola");
            // The table range covers both the March row and the April row, so both are shown.
            var range = new DateRange(new DateTime(2024, 3, 1), new DateTime(2024, 4, 30));
            var columns = new Dictionary<int, SummaryColDisplayConfig>
            {
                { 14304, new SummaryColDisplayConfig { StrColName = "Procent zasiłku", IsColEnabled = true, IsVisibleInShortVersion = true } },
                { 8427, new SummaryColDisplayConfig { StrColName = "Imię dziecka", IsColEnabled = true, IsVisibleInShortVersion = true } }
            };
            var errors = new List<string>();
            var storage = new HrComponentStorage(hrMgr, 7, 15571, range, errors.Add);
            var table = ViewModelSource.Create(() => new SummaryTableViewModel(columns, range, storage, new ReportMgr(), 7));

            Assert.Equal(2, table.Rows.Count);
            // Rows[1] is the April row; editing it must leave the March row's "Ola" untouched.
            var nameCell = table.Rows[1].Cells.Single(c => c.Title == "Imię dziecka");
            Assert.Equal("Ola", nameCell.StringValue);
            Assert.Equal(80, table.Rows[0].Cells.Single(c => c.Title == "Procent zasiłku").DoubleValue);

            nameCell.StringValue = "Ala";

            // The edit reaches the component's row at once, before any commit.
            Assert.Equal(new[] { "80", "Ala" }, component.Rows[1].Values);
            Assert.Equal("Ola", component.Rows[0].Values[1]);
            // The commit saves through HRMgr exactly once and reports no errors to the callback
            // passed to the storage.
            Assert.True(table.CommitAllChanges());
            Assert.Equal(1, hrMgr.Saves);
            Assert.Empty(errors);
        }
    }
}
