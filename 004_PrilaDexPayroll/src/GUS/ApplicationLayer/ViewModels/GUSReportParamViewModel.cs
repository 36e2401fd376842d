/*
 * Collects the parameters for a monthly, quarterly or yearly statistical report, then builds and
 * shows the report. The constructor fills Periods from DefaultPeriodDate for the default monthly
 * statement, and a change of statement type rebuilds the list through GeneratePeriods. CloseWindow
 * first warns when the chosen period is still open. It then recalculates pay on the UI thread for
 * the employees and elements found in the period's date range. Next, a worker task builds a queue
 * of report parameter sets, and each set is shown back on the dispatcher. WaitShow, DialogResult
 * and the cancellation source are shared by these steps and by the window's closing and cancel
 * handlers.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Cpp.Models;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Reports.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PrilaDex.Payroll.GUS.ApplicationLayer.ViewModels
{
    public class GUSReportParamViewModel : IDisposable
    {
        /// <summary>
        /// Reference date from which every candidate period is derived. It is fixed at
        /// construction, so switching the statement type rebuilds periods around the same date.
        /// </summary>
        private System.DateTime DefaultPeriodDate { get; set; }
        
        /// <summary>
        /// Passed unchanged to whichever report parameter builder CloseWindow calls.
        /// </summary>
        public string RepixPath { get; set; }

        public string FooterText { get; set; }

        private Unity.IUnityContainer container;
        
        /// <summary>
        /// Passed with ShowDataForEmployees to the parameter builders. Nothing in this class
        /// assigns it, so it stays null unless the caller sets it.
        /// </summary>
        public List<Int32> EmployeeListId { get; set; }

        /// <summary>
        /// Taken from the async command generated for CloseWindow. It stays null until CloseWindow
        /// first runs, which is why CancelReport uses a null-conditional call.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// These properties are virtual so the runtime-generated POCO view model can raise change
        /// notifications for them.
        /// </summary>
        public virtual bool? DialogResult { get; set; }
        public virtual ObservableCollection<IGusPeriod> Periods { get; set; }
        public virtual GUSStatement SelectedGUSStatement { get; set; }
        public virtual IGusPeriod SelectedPeriod { get; set; }
        public virtual AverageCalcMethod SelectedAverageCalcMethod { get; set; }
        public virtual bool ShowDataForEmployees { get; set; }
        /// <summary>
        /// Looked up on every access through the POCO GetService extension rather than cached.
        /// </summary>
        protected IDispatcherService DispatcherService { get { return this.GetService<IDispatcherService>(); } }
        protected IDocumentManagerService DocumentManagerService { get { return this.GetService<IDocumentManagerService>(); } }
        /// <summary>
        /// True while a report is being prepared. WindowClosing copies it into e.Cancel to keep the
        /// window open.
        /// </summary>
        public virtual bool WaitShow { get; set; }

        /// <summary>
        /// Periods must be created before GeneratePeriods, because that method clears and refills
        /// the same collection. Monthly is set first, so the initial list holds months.
        /// </summary>
        public GUSReportParamViewModel(Unity.IUnityContainer container, DateTime defaultPeriodDate)
        {
            this.container = container;
            this.DefaultPeriodDate = defaultPeriodDate;
            this.Periods = new ObservableCollection<IGusPeriod>();
            this.SelectedGUSStatement = GUSStatement.Month;
            this.SelectedAverageCalcMethod = AverageCalcMethod.Conventional;
            this.GeneratePeriods();
        }

        /// <summary>
        /// Periody zależą od typu raportu.
        /// Dla DG1 miesiące roku podanej daty (w styczniu także miesiące roku poprzedniego)
        /// Z03 kwartały roku podanej daty i roku poprzedniego
        /// Z06 rok podanej daty i rok poprzedni
        /// </summary>
        private void GeneratePeriods()
        {
            // Cleared in place, so bindings keep the same collection instance. A statement value
            // outside the switch leaves the list empty and SelectedPeriod unchanged.
            this.Periods.Clear();
            switch (this.SelectedGUSStatement)
            {
                case GUSStatement.Month:
                    this.GenerateMonthPeriods();
                break;
                case GUSStatement.Quarter:
                    this.GenerateQuarterPeriods();
                    break;
                case GUSStatement.Year:
                    this.GenerateYearPeriods();
                    break;
            }
        }

        /// <summary>
        /// DG1 miesiące roku podanej daty (w styczniu także miesiące roku poprzedniego)
        /// </summary>
        private void GenerateMonthPeriods()
        {
            // In January the list is that January followed by December down to January of the
            // previous year, 13 entries in all. For a date in May it is months 5, 4, 3, 2, 1 of
            // that year.
            if (this.DefaultPeriodDate.Month == 1)
            {
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, this.DefaultPeriodDate.Month,0));
                for (int i = 12; i > 0; i--)
                {
                    this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year-1, i, 0));
                }
            }
            else
            {
                for (int i = this.DefaultPeriodDate.Month; i > 0; i--)
                {
                    this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, i, 0));
                }
            }

            // Both branches give at least two entries, because the else branch only runs for
            // months 2 to 12. Index 1 is the month before the reference month: month 4 for a May
            // date, December of the previous year for a January date.
            if (this.Periods.Count > 1)
            {
                this.SelectedPeriod = this.Periods[1];
            }
        }
        /// <summary>
        /// Z03 kwartały roku podanej daty i roku poprzedniego
        /// </summary>
        private void GenerateQuarterPeriods()
        {
            // Current-year quarters are added newest first. Months 1 to 3 give quarter 1. Months 4
            // to 6 give quarters 2 and 1. Months 7 to 12 give quarters 3, 2 and 1, so a fourth
            // quarter is not generated.
            if (this.DefaultPeriodDate.Month >= 1 && this.DefaultPeriodDate.Month <= 3)
            {
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 1));
            }
            else if (this.DefaultPeriodDate.Month >= 4 && this.DefaultPeriodDate.Month <= 6)
            {
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 2));
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 1));
            }
            else
            {
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 3));
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 2));
                this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year, 0, 1));
            }
            //tym "przewijamy" kwartały roku poprzedzającego okres sprawozdawczy
            this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year-1, 0, 3));
            // The previous year always adds quarters 3, 2 and 1, so the list has four to six
            // entries.
            this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year-1, 0, 2));
            this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year-1, 0, 1));

            // After September, index 0 is quarter 3 of the year; otherwise index 1 is used. For a
            // May date that is quarter 1, for an August date quarter 2, and for a February date
            // quarter 3 of the previous year.
            if (this.Periods.Count > 1)
            {
                //jeżeli data domyślna jest po 3 kwartale domyślnym wybrany jest III kwartał
                if (this.DefaultPeriodDate.Month > 9)
                {
                    this.SelectedPeriod = this.Periods[0];
                }
                else
                {
                    this.SelectedPeriod = this.Periods[1];
                }
            }
        }
        /// <summary>
        /// Z06 rok podanej daty i rok poprzedni
        /// </summary>
        private void GenerateYearPeriods()
        {
            // Year entries use 0 for month and quarter. Index 1 selects the previous year.
            this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year,0, 0));
            this.Periods.Add(new GusPeriod(this.DefaultPeriodDate.Year - 1, 0, 0));
            if (this.Periods.Count > 1)
            {
                this.SelectedPeriod = this.Periods[1];
            }
        }

        /// <summary>
        /// Called by the POCO On-property-Changed convention when SelectedGUSStatement changes. It
        /// replaces the period list and the default selection to match the new type.
        /// </summary>
        public void OnSelectedGUSStatementChanged()
        {
            this.GeneratePeriods();
        }

        /// <summary>
        /// WaitShow is cleared first so that WindowClosing does not cancel the close requested
        /// through DialogResult.
        /// </summary>
        public void CancelWindow()
        {
            this.WaitShow = false;
            DialogResult = false;
        }

        /// <summary>
        /// Signals the token given to Task.Run and to the report builders. The worker then ends in
        /// the OperationCanceledException branch.
        /// </summary>
        public void CancelReport()
        {
            this.tokenSource?.Cancel();
        }

        /// <summary>
        /// Keeps the window open while a report is being prepared.
        /// </summary>
        public void WindowClosing(CancelEventArgs e)
        {
            e.Cancel = this.WaitShow;
        }

        public async Task CloseWindow()
        {
            var sageMessageBox = new SageMessageBoxServiceBase();
           
            IReportViewer report = this.container.Resolve<IReportViewer>();
            // Relies on SelectedPeriod having been set by one of the period generators. Its last
            // day anchors every date range and report header below.
            DateTime lastDayOfGusPeriod = this.SelectedPeriod.GetLastDayOfPeriod();
            ICompanyDataService companyInfo = this.container.Resolve<ICompanyDataService>();
            IPeriodMgr periodMgr = this.container.Resolve<IPeriodMgr>();

            // Takes the cancellation source of the POCO async command generated for CloseWindow,
            // so CancelReport and that command's own cancel act on the same token.
            this.tokenSource = this.GetAsyncCommand<GUSReportParamViewModel>(x => x.CloseWindow()).CancellationTokenSource;
            var token = this.tokenSource.Token;
            // A non-empty string names the still-open period that contains the last day.
            // Continuing anyway marks the report content with ClosedTerm false.
            string periodInfo = periodMgr.IsClosedByString(lastDayOfGusPeriod);
            bool closedTerm = true;
            if (!string.IsNullOrEmpty(periodInfo))
            {
                closedTerm = false;
                if (sageMessageBox.ShowQuestion($"Wybrany okres \"{periodInfo}\" jest otwarty\nCzy mimo to kontynuować ?"
                    , MessageBoxResult.Yes) == MessageBoxResult.No)
                {
                        // Answering No sets DialogResult to true and returns before any data is
                        // built.
                        DialogResult = true;
                        return;
                }
            }


            ReportParametersService rpService = new ReportParametersService(this.container);

            // Both ends default to the last day for a statement type outside the switch. For a
            // quarter whose last day is in month 9, AddMonths(-2) gives month 7, so the range runs
            // from the first of month 7 to the last day of month 9 of the same year.
            DateTime dateBegin = lastDayOfGusPeriod;
            DateTime dateEnd = lastDayOfGusPeriod;

            switch (this.SelectedGUSStatement)
            {
                case GUSStatement.Month:
                    dateBegin = new System.DateTime(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.Month, 1);
                    dateEnd = new System.DateTime(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.Month, DateTime.DaysInMonth(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.Month));
                    break;
                case GUSStatement.Quarter:
                    dateBegin = new System.DateTime(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.AddMonths(-2).Month, 1);
                    dateEnd = new System.DateTime(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.Month, DateTime.DaysInMonth(lastDayOfGusPeriod.Year, lastDayOfGusPeriod.Month));
                    break;
                case GUSStatement.Year:
                    dateBegin = new System.DateTime(lastDayOfGusPeriod.Year, 1, 1);
                    dateEnd = new System.DateTime(lastDayOfGusPeriod.Year, 12, DateTime.DaysInMonth(lastDayOfGusPeriod.Year, 12));
                    break;
                default:
                    break;
            }

            // Returns pairs of employee Id and element Value within the range. These pairs decide
            // who and what is recalculated below.
            var employElements = rpService.TestEmployess(dateBegin, dateEnd);

            // Set before Task.Run, so the window cannot be closed while the worker runs.
            this.WaitShow = true;
            await Task.Run(() =>
            {

                try
                {

                    Queue<IParmetrsReport> reportParameters = null;
                    // Saves WaitShow so it can be restored after the dispatcher block, which also
                    // sets it.
                    bool showWait = this.WaitShow;
                    IReportParametersService reportParametersService = new ReportParametersService(container);
                    // Recalculation runs on the UI thread through Invoke, which waits for it, so
                    // the report parameters below are read from the recalculated pay data.
                    Application.Current.Dispatcher.Invoke(()=> {
                        this.WaitShow = true;
                        var parollHrMgr =
                            container.Resolve<ICppHrMgr>();

                        // The dictionaries serve only as sets that drop duplicate employee and
                        // element ids. Only their keys are passed on.
                        Dictionary<int, int> employDict = new Dictionary<int, int>();
                        Dictionary<int, int> elementDict = new Dictionary<int, int>();
                        foreach (var item in employElements)
                        {
                            int valueOut = 0;

                            if (!employDict.TryGetValue(item.Id, out valueOut))
                            {
                                employDict.Add(item.Id, item.Id);
                            }

                            if (!elementDict.TryGetValue((int)item.Value, out valueOut))
                            {
                                elementDict.Add((int)item.Value, (int)item.Value);
                            }
                        }

                        // Recalculation is skipped when there are no employees or no elements for
                        // the range.
                        if (employDict.Keys.ToList().Count > 0 
                          && elementDict.Keys.ToList().Count > 0)
                        {
                            parollHrMgr.Recalculate(employDict.Keys.ToList(),
                                elementDict.Keys.ToList(), 
                                dateBegin, dateEnd);
                        }
                    });
                    this.WaitShow = showWait;
                    // Each branch resolves its report, fills the header content with period,
                    // method name and ClosedTerm, and asks the service for a queue of parameter
                    // sets. The token is passed so a cancel can stop the build.
                    if (SelectedGUSStatement == GUSStatement.Month)
                    {
                        IDG1Report report1 = this.container.Resolve<IDG1Report>();
                        var reportMetricData = new DG1ReportContent(FooterText, companyInfo)
                        {
                            Month = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(lastDayOfGusPeriod.Month),
                            Year = lastDayOfGusPeriod.Year,
                            AverageMethodCalcName = this.SelectedAverageCalcMethod.GetDescription(),
                            ClosedTerm = closedTerm
                        };
                        reportParameters = reportParametersService.GetDG1ReportParameters(report1, this.SelectedAverageCalcMethod, lastDayOfGusPeriod, 
                            this.ShowDataForEmployees, this.EmployeeListId, reportMetricData, this.RepixPath, token);
                    }
                    else if (SelectedGUSStatement == GUSStatement.Year)
                    {
                        IZ06Report report1 = this.container.Resolve<IZ06Report>();
                        var reportMetricData = new Z06ReportContent(FooterText, companyInfo) {
                            Year = lastDayOfGusPeriod.Year,
                            AverageMethodCalcName = this.SelectedAverageCalcMethod.GetDescription(),
                            ClosedTerm = closedTerm,
                        };
                        reportParameters = reportParametersService.GetZ06ReportParameters(report1, this.SelectedAverageCalcMethod, lastDayOfGusPeriod, 
                            this.ShowDataForEmployees, this.EmployeeListId, reportMetricData, this.RepixPath, token);
                    }
                    else if (SelectedGUSStatement == GUSStatement.Quarter)
                    {
                        IZ03Report report1 = this.container.Resolve<IZ03Report>();
                        var reportMetricData = new Z03ReportContent(FooterText, companyInfo)
                        {
                            Year = lastDayOfGusPeriod.Year,
                            Quarter = this.SelectedPeriod.Quarter,
                            AverageMethodCalcName = this.SelectedAverageCalcMethod.GetDescription(),
                            ClosedTerm = closedTerm
                        };
                        reportParameters = reportParametersService.GetZ03ReportParameters(report1, this.SelectedAverageCalcMethod, lastDayOfGusPeriod, 
                            this.ShowDataForEmployees, this.EmployeeListId, reportMetricData, this.RepixPath, token);
                    }

                    // Stops before anything is shown when cancellation was requested after the
                    // builder returned.
                    token.ThrowIfCancellationRequested();

                    // Showing the reports is sent back to the UI thread. DialogResult closes the
                    // dialog and each queued parameter set is shown with Mode 1.
                    DispatcherService.BeginInvoke(() =>
                    {
                        this.WaitShow = false;
                        DialogResult = true;
                        foreach (var item in reportParameters)
                        {
                            item.Mode = 1;
                            report.ShowForms(item);
                        }
                    });
                }
                catch (OperationCanceledException)
                {
                    // A cancel closes the dialog without a message.
                    this.WaitShow = false;
                    DialogResult = true;
                }
                catch
                {
                    // Any other exception from the worker block is reported on the UI thread with
                    // a generic data error, and the dialog is closed.
                    DispatcherService.BeginInvoke(() =>
                    {
                        this.WaitShow = false;
                        DialogResult = true;
                        sageMessageBox.ShowError("Błąd przy pobieraniu danych.");
                    });
                }
            }, token);
        }

        #region ///pomoc kontekstowa
        /// <summary>
        /// Attaches the context help id to the loaded control. A sender that is not a UserControl
        /// is passed on as null by the as-cast.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            var helpOnline = this.container.Resolve<IHelpOnline>();
            helpOnline.SetHelpID(sender as UserControl, 139203);
        }

        public void ShowHelp()
        {
        }
        #endregion

        #region IDisposeble Support
        /// <summary>
        /// Only sets the flag. Repeat calls find it set and do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        private bool disposedValue;


        #endregion
    }
}
