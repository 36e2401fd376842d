/*
 * Displays a list of reports for one document type through a ReportsListViewModel built from the
 * type name and the report list. ControlParams gives the host an empty title and a fixed 400 by
 * 600 size, and disposing the control disposes the view model.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Unity;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for ReportsListControl.xaml
    /// </summary>
    public partial class ReportsListControl : UserControl, IDisposable, PrilaDex.App.Interfaces.IHasControlParams
    {
        public ReportsListControl()
        {
            InitializeComponent();
        }

        #region IHasControlParams Members

        /// <summary>
        /// Size takes width then height, so the hosting window is 400 wide and 600 tall; a new
        /// instance is created on each read.
        /// </summary>
        public App.Interfaces.ControlParams ControlParams
        {
            get
            {
                var cp = new App.Interfaces.ControlParams(""
                    , new Size(400, 600));
                return cp;
            }
        }

        #endregion

        /// <summary>
        /// The document type name and the report list go straight into the view model; the control
        /// stores neither.
        /// </summary>
        public ReportsListControl(string documentTypeName, List<IReportsDocumentType> reports) : this()
        {
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<ReportsListViewModel>(() => new ReportsListViewModel(documentTypeName, reports));

        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes DataContext if it is IDisposable; disposedValue prevents disposing it twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var viewmodel = this.DataContext as IDisposable;
                    if (viewmodel != null)
                    {
                        viewmodel.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
