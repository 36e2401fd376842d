/*
 * Shows an import summary by passing the row count, error count and report callback to a
 * ReportViewModel.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
  using System;
  using System.Windows.Controls;
  using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;

  /// <summary>
  /// Interaction logic for Report.xaml
  /// </summary>
  public partial class Report
  {
    public Report() 
    {
      this.InitializeComponent();
    }

    public Report(int NumberOfRows, int NumberOfErrors, EventHandler GetReport)
      : this()
    {
      // Calls this() first so the XAML is loaded before the DataContext is assigned.
      this.DataContext = new ReportViewModel(NumberOfRows, NumberOfErrors, GetReport);
    }
  }
}
