/*
 * Holds the summary texts and error flag shown after a spreadsheet import. It also exposes a
 * command that raises the handler passed to the constructor, so the caller can produce the report.
 * Only the three-argument constructor builds the command and the messages.
 */
using System;
using RelayCommand = PrilaDex.Common.Wpf.Commands.RelayCommand;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels
{
    public class ReportViewModel
    {
        public event EventHandler GetReportEventHandler;

        public string MessageOK { get; set; }
        public string MessageERR { get; set; }
        public string Message { get; set; }
        public bool IsError { get; set; }

        public RelayCommand GetReportCommand { get; }

        public ReportViewModel()
        {
            IsError = true;
        }
        public ReportViewModel(int NumberOfRows, int NumberOfErrors, EventHandler GetReportEventHandler)
        {
            // The imported count is rows minus errors: with 10 rows and 3 errors, the first text
            // reports 7 of 10 and the second 3 of 10.
            MessageOK = $"Udało się zaimportować {NumberOfRows - NumberOfErrors} z {NumberOfRows} wierszy.";
            MessageERR = $"Nie udało się zaimportować {NumberOfErrors} z {NumberOfRows}  wierszy.";
            Message = $"W raporcie poniżej program oznaczył błędy.{Environment.NewLine}Popraw je i zaimportuj poprawione elementy.";

            // With no errors, IsError keeps its default of false, whereas the parameterless
            // constructor sets it to true.
            if (NumberOfErrors > 0)
            {
                IsError = true;
            }

            GetReportCommand = new RelayCommand(p => GetReport(), p => CanGetReport());
            this.GetReportEventHandler = GetReportEventHandler;
        }
        private bool CanGetReport()
        {
            return true;
        }

        private void GetReport()
        {
            GetReportEventHandler?.Invoke(this, null);
        }
    }
}
