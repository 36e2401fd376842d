/*
 * Tests parental leave data kept in HR components, working on HRMgr components whose rows the
 * tests inspect directly. One test saves a parental leave application through the application
 * model and reads it back by period. The other enters a child for a confirmed paternity leave and
 * checks that the child lands in the leave's settlement row.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class ParentalApplicationTests
    {
        [Fact]
        public void SavedParentalApplicationIsReadBackForItsPeriod()
        {
            var hrMgr = new HRMgr();
            // The component for employee 7 that the application rows go into; the test keeps it so
            // it can count its rows.
            var applications = hrMgr.Component(7, 15551, 15552, 8325, 8326, 8427, 8431, 16126);
            // A second component for the same employee, left empty.
            hrMgr.Component(7, 14302);
            var errors = new List<string>();
            // Storage errors are collected in the list instead of being thrown, and the test
            // checks that the list stays empty.
            var model = new ApplicationModel(empId => new HrDataStorage(empId, () => hrMgr, errors.Add), hrMgr, 7);
            var from = new DateTime(2024, 3, 1);
            var to = new DateTime(2024, 8, 31);

            Assert.True(model.Save(new DictionaryElement("Urlop rodzicielski", 12, 3), from, to, new DateTime(2024, 2, 10), "Ola", "Nowak"));
            // May lies inside the saved March to August period, so the application is found.
            var data = model.ReadApplicationData(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31));

            Assert.Empty(errors);
            // Value is the third argument of the dictionary element passed to Save, which is 3.
            Assert.Equal(3, data.Value);
            Assert.Equal(from, data.Begin);
            Assert.Equal(to, data.End);
            Assert.Equal("Ola", data.Imie);
            Assert.Equal(new DateTime(2024, 2, 10), data.DataUrodzenia);
            // September is past the end of the period, so nothing is found.
            Assert.Null(model.ReadApplicationData(new DateTime(2024, 9, 1), new DateTime(2024, 9, 30)));

            // A second save for the same period updates the application instead of adding one.
            Assert.True(model.Save(new DictionaryElement("Urlop rodzicielski", 12, 3), from, to, new DateTime(2024, 2, 10), "Ala", "Nowak"));
            // There is still one row after the second save, and reading it gives the new first
            // name.
            Assert.Single(applications.Rows);
            Assert.Equal("Ala", model.ReadApplicationData(from, to).Imie);
        }

        /// <summary>
        /// A confirmed paternity leave whose settlement row has no child yet gets the child the
        /// user enters.
        /// </summary>
        [Fact]
        public void ChildEnteredForAConfirmedPaternityLeaveIsWrittenToItsEmptySettlementRow()
        {
            var host = new AbsenceHost();
            host.AddEmployee(new EmplData { id = 7, Surname = "Nowak", Name1 = "Jan" });
            // A paternity leave from Monday to Friday, marked closed as a confirmed leave is.
            var leave = (EventInstance)host.EventMgr.AddEvent(7, AbsenceMappings.ParentaLeaveToEventId["Urlop ojcowski"], AbsenceHost.Monday, AbsenceHost.Monday.AddDays(4), null);
            leave.IsClosed = true;
            var settlement = ((HRMgr)host.Container.Resolve<IHRMgr>()).Component(7, 15571, 8427, 8431, 16126);
            // The settlement row covers the leave's days and points to the leave by its instance
            // id, with no child values yet.
            settlement.AddRow(AbsenceHost.Monday, AbsenceHost.Monday.AddDays(4)).EventId = leave.IdInst;
            var child = ViewModelSource.Create(() => new SelectChildViewmodel(true));
            var model = new FathersAbsenceModel(host.Container.Resolve<IHRMgr>(), host.Container.Resolve<IEventsModel>(), host.Container.Resolve<IAbsenceStatesRepo>(), child, 7);
            // Called with the leave before the child is filled in; the dates it returns are
            // discarded.
            model.GetDateFromEvent(leave, out _, out _);
            child.Name = "Ola";
            child.Surname = "Nowak";
            child.BirthdayDate = new DateTime(2024, 2, 10);

            Assert.True(model.SaveEvents(AbsenceHost.Monday, AbsenceHost.Monday.AddDays(4), child, out _));
            // The name, the surname and the birth date as year-month-day fill the row's values in
            // that order.
            Assert.Equal(new[] { "Ola", "Nowak", "2024-02-10" }, settlement.Rows[0].Values);
        }
    }
}
