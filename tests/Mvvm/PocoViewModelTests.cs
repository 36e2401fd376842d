/*
 * Checks that the range view model, made through ViewModelSource, moves an end date to its month's
 * last day and a begin date to its month's first day, flags a begin that lies after the end, and
 * raises PropertyChanged for all three properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using Xunit;

namespace PrilaDex.Tests.Mvvm
{
    public class PocoViewModelTests
    {
        [Fact]
        public void SettingTheRangeDatesRunsTheirChangedRulesAndRaisesPropertyChanged()
        {
            var range = ViewModelSource.Create(() => new DataRangeListViewModel());
            var changed = new List<string>();
            ((INotifyPropertyChanged)range).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // 10 February 2024 becomes 29 February, since 2024 is a leap year, and 17 March
            // becomes 1 March, which lies after that end.
            range.AbsenceEndDate = new DateTime(2024, 2, 10);
            range.AbsenceBeginDate = new DateTime(2024, 3, 17);

            Assert.Equal(new DateTime(2024, 2, 29), range.AbsenceEndDate);
            Assert.Equal(new DateTime(2024, 3, 1), range.AbsenceBeginDate);
            Assert.True(range.IsDateErrorVisible);
            Assert.Contains("AbsenceBeginDate", changed);
            Assert.Contains("AbsenceEndDate", changed);
            Assert.Contains("IsDateErrorVisible", changed);
        }
    }
}
