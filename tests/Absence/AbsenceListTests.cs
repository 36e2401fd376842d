using System;
using System.Collections.Generic;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class AbsenceListTests
    {
        [Fact]
        public void ListOpenedFromTheCalendarKeepsItsRangeAndHandsItsViewToTheHelp()
        {
            var container = new AbsenceHost().Container;
            var view = new object();
            object helped = null;
            SetIDHelp help = v => helped = v;

            var list = ViewModelSource.Create(() => new AbsenceListViewModel(container, new List<int>(), new DateTime(2024, 3, 1), new DateTime(2024, 4, 30), 0,
                help, null, null, null, null));
            list.UserControlLoaded(view);

            Assert.Equal(new DateTime(2024, 3, 1), list.AbsencesDateRangeVM.AbsenceBeginDate);
            Assert.Equal(new DateTime(2024, 4, 30), list.AbsencesDateRangeVM.AbsenceEndDate);
            Assert.Same(view, helped);
        }
    }
}
