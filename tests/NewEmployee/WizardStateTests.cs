/*
 * Checks how WizardStateDbStorage stores wizard progress in a stub repository, using the
 * configured page titles. State builds a wizard for an employee that is left on the third page. It
 * has visited the first page, the third page and one unknown title, and carries an employment date
 * and the existing-employee flag.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class WizardStateTests
    {
        private static readonly string[] Pages = WizardConfiguration.PageTitleToCompIds.Keys.ToArray();
        private readonly EmployeeWizardStateRepository repo = new EmployeeWizardStateRepository();

        private WizardState State(int empId, bool completed = false)
        {
            var state = new WizardState();
            state.SetEmployee(empId);
            state.SetCurrentTabName(Pages[2]);
            state.AddVisitedTabName(Pages[0]);
            state.AddVisitedTabName(Pages[2]);
            state.AddVisitedTabName("Nieznana strona");
            state.SetEmploymentDate(new DateTime(2024, 3, 4));
            state.SetExistedEmployeeState(true);
            state.SetWizardCompleteState(completed);
            return state;
        }

        [Fact]
        public void ProgressIsStoredAsPageNumbersAndReadBack()
        {
            var storage = new WizardStateDbStorage(repo, Pages);

            // Titles are stored as 1-based positions in Pages: the current third page becomes 3,
            // the visited first and third pages become 1 and 3, and the unknown title is dropped.
            Assert.Equal(8, Pages.Distinct().Count());
            Assert.True(State(5).Save(storage));
            Assert.Equal(3, repo.GetCurrentTabIndexForEmployee(5));
            Assert.Equal(new[] { 1, 3 }, repo.GetVisitedTabIndexesForEmployee(5));

            var read = storage.ReadState(5);
            Assert.Equal(new DateTime(2024, 3, 4), read.EmploymentDate);
            Assert.False(read.IsCompleted());
            Assert.True(repo.IsWizardForExistingEmployee(5));
        }

        [Fact]
        public void CompletedWizardOnlyMarksTheEmployeeFinished()
        {
            // A completed wizard only adds the employee to Finished; no visited pages and no
            // employment date are written.
            Assert.True(State(5, completed: true).Save(new WizardStateDbStorage(repo, Pages)));

            Assert.Contains(5, repo.Finished);
            Assert.Empty(repo.GetVisitedTabIndexesForEmployee(5));
            Assert.Equal(DateTime.MinValue, repo.GetEmploymentDate(5));
        }

        [Fact]
        public void NothingIsStoredBeforeTheEmployeeExists()
        {
            // Employee id 0 is refused: Save returns false, nothing is written, and reading id 0
            // gives DateTime.MinValue as the employment date.
            Assert.False(State(0).Save(new WizardStateDbStorage(repo, Pages)));

            Assert.Equal(DateTime.MinValue, repo.GetEmploymentDate(0));
            Assert.Equal(DateTime.MinValue, new WizardStateDbStorage(repo, Pages).ReadState(0).EmploymentDate);
        }
    }
}
