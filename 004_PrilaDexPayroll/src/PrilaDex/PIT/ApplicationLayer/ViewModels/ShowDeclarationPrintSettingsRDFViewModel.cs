/*
 * Backs a print-settings dialog: the user picks an output kind from PrintTypes and toggles print
 * options, then CloseWindow builds the report data on a background task. Create wraps the class in
 * a DevExpress POCO proxy, so the virtual properties raise change notifications and
 * OnPrintTypesSelectedChanged runs when the selection changes. WaitShow is the shared busy flag:
 * CloseWindow sets it, WindowClosing refuses to close while it is set, and the task clears it.
 * Callers fill identifiersList and footer before CloseWindow and read listDeclaration once
 * DialogResult becomes true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using PrilaDex.PIT.Interfaces;
using Lorvomex.Common.Defs;
using DevExpress.Mvvm.POCO;

namespace PrilaDex.PIT.ApplicationLayer.ViewModels
{
    public class ShowDeclarationPrintSettingsRDFViewModel : IDisposable
    {

        public Dictionary<string, int> PrintTypes { get; set; }
        public virtual KeyValuePair<string, int> PrintTypesSelected { get; set; }
        public virtual bool TabbedPreview { get; set; } = false;
        public virtual bool TabbedPreviewVisibility { get; set; }
        public virtual bool PrintExplanations { get; set; } = true;
        public virtual bool PrintNameAndSurname { get; set; } = false;
        public virtual bool PrintDualSide { get; set; } = false;
        public virtual bool PrintUSAddress { get; set; } = true;
        public virtual bool? DialogResult { get; set; }
        public virtual bool WaitShow { get; set; } = false;

        protected PIT.Interfaces.IReportPIT iReportPIT;
        public List<IIdentifier> identifiersList;
        public List<PIT.Interfaces.IRaportParametersRDF> listDeclaration;
        public string footer;
        private bool disposedValue;

        public ShowDeclarationPrintSettingsRDFViewModel(PIT.Interfaces.IReportPIT iReportPIT)
        {
            this.iReportPIT = iReportPIT;

            // Keys are the texts shown to the user and values are the codes; only code 0, the
            // preview entry, gets special handling in this class.
            PrintTypes = new Dictionary<string, int>();
            PrintTypes.Add("Podgląd wydruku", 0);
            PrintTypes.Add("Wydruk", 2);
            PrintTypes.Add("Zbiorczy eksport do pliku pdf", 3);
            PrintTypes.Add("Wysyłka zabezpieczonego e-mail", 6);

            PrintTypesSelected = PrintTypes.First();

        }

        /// <summary>
        /// Creates the view model with change notification. Secure e-mail sending (code 6) goes
        /// through the HR system, so it is offered only when that system is enabled.
        /// </summary>
        public static ShowDeclarationPrintSettingsRDFViewModel Create(PIT.Interfaces.IReportPIT iReportPIT, bool HSYSenable)
        {
            var model = ViewModelSource.Create(() => new ShowDeclarationPrintSettingsRDFViewModel(iReportPIT));
            if (!HSYSenable)
            {
                // Removal is by the exact key text, so it must match the Add in the constructor.
                model.PrintTypes.Remove("Wysyłka zabezpieczonego e-mail");
            }
            return model;
        }

        public void OnPrintTypesSelectedChanged()
        {
            // A default pair has a null key and the value 0, so without this check an empty
            // selection would show the tabbed option as if preview were chosen; ("Wydruk", 2)
            // hides it and ("Podgląd wydruku", 0) shows it.
            if (!PrintTypesSelected.Equals(default(KeyValuePair<string, int>)))
            {
                if (PrintTypesSelected.Value == 0)
                {
                    TabbedPreviewVisibility = true;
                    return;
                }
            }
            TabbedPreviewVisibility = false;
        }

        public void CancelWindow()
        {
            WaitShow = false;
            DialogResult = false;
        }

        public void CloseWindow()
        {
            WaitShow = true;
            // Invoke runs the lambda on the UI thread, but the lambda only starts the task, so the
            // report is built on a pool thread and the call returns right away.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (PrintTypesSelected.Value != 0)
                        {
                            // A tabbed preview applies only to code 0, so any other choice clears
                            // it.
                            TabbedPreview = false;
                        }

                        iReportPIT.GetRexpDataFromRDF(identifiersList, out listDeclaration, PrintExplanations, PrintNameAndSurname, PrintDualSide, PrintUSAddress, footer);

                        // WaitShow is cleared before DialogResult is set, so that WindowClosing
                        // does not refuse a close that follows the result.
                        WaitShow = false;
                        DialogResult = true;
                    }
                    catch (Exception)
                    {
                        // Any exception ends as a cancelled dialog with WaitShow cleared.
                        WaitShow = false;
                        DialogResult = false;
                    }
                    finally
                    {
                        WaitShow = false;
                    }
                });

            }));

        }

        public void WindowClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = WaitShow;
        }


        #region IDisposable Support
        /// <summary>
        /// Only records that Dispose ran; it releases nothing.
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
        #endregion
    }
}
