/*
 * View model for a dialog listing eZLA reports whose password was wrong, letting the user skip
 * reports one by one or all at once and enter a shared password. IsSkipAll and each report's
 * SkipProcessing are kept in step both ways: the collection handler subscribes to each report's
 * PropertyChanged, Item_PropertyChanged recalculates IsSkipAll, and OnIsSkipAllChanged pushes
 * IsSkipAll down to every report. Two flags keep each direction from triggering the other.
 * CloseWindow copies the common password into the reports before setting DialogResult.
 */
using System;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.eZLA.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels
{
    public class EzlaPasswordDialogViewModel    : IDisposable
    {
        #region fields
        private bool isSkipAll = false;
        protected IHelpOnline HelpOnline;
        #endregion

        #region properties 
        public virtual ObservableCollection<IZusReportPassword> RaportWithWrongPassword { get; set; }
        public virtual bool? DialogResult { get; set; }
        /// <summary>
        /// The setter calls OnIsSkipAllChanged even when the value did not change, so setting it
        /// re-applies the value to all reports.
        /// </summary>
        public virtual bool IsSkipAll
        {
            get { return isSkipAll; }
            set
            {
                if (isSkipAll != value)
                {
                    isSkipAll = value;
                }
                OnIsSkipAllChanged();
            }
        }

        public virtual bool IsCommonPassword { get; set; }
        public virtual string CommonPassword{ get; set; }
        /// <summary>
        /// True only when more than one report is listed; the empty setter discards any value
        /// written to it.
        /// </summary>
        public virtual bool ShowCommonParams { get
            {
                if (RaportWithWrongPassword == null)
                    return false;
                return RaportWithWrongPassword.Count > 1;
            }
            set { } }
        #endregion

        #region Constructor
        /// <summary>
        /// The handler is attached before the reports are added, so each Add passes through it and
        /// subscribes to that report. Every report must implement INotifyPropertyChanged, or the
        /// cast in the handler throws.
        /// </summary>
        public EzlaPasswordDialogViewModel(List<IZusReportPassword> reportsNotExtracted, IHelpOnline HelpOnline)
        {
            this.HelpOnline = HelpOnline;
            this.RaportWithWrongPassword = new ObservableCollection<IZusReportPassword>();
            this.RaportWithWrongPassword.CollectionChanged += RaportWithWrongPassword_CollectionChanged;
            foreach (var item in reportsNotExtracted)
            {
                RaportWithWrongPassword.Add(item);
            }
        }

        private void RaportWithWrongPassword_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed reports are unsubscribed so they no longer update IsSkipAll.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                    ((INotifyPropertyChanged) item).PropertyChanged -= Item_PropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                    ((INotifyPropertyChanged) item).PropertyChanged += Item_PropertyChanged;
            }
        }

        #region aktualizacja pola IsSkipAll
        // canSkipProcessingUpdate - zapobiega wejściu w pętlę aktualizacji właściwości IsSkipAll/Item
        bool canSkipProcessingUpdate = true;
        bool canSkipAllUpdate = true;
        /// <summary>
        /// obsługa zmiany właściwości SkipProcessing każdego elementu z listy
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignored while OnIsSkipAllChanged is pushing values down, so those changes do not
            // feed back into IsSkipAll.
            if (!e.PropertyName.Equals("SkipProcessing") || !canSkipProcessingUpdate) return;
            var item = sender as IZusReportPassword;
            
            if (item == null) return;
            
            // Stops the IsSkipAll setter from re-applying its value to every report. Example: with
            // three reports, skipping the third when the other two are already skipped sets
            // IsSkipAll to true. Unskipping any one of them afterwards sets it to false, and the
            // other reports keep their state.
            canSkipAllUpdate = false;
            try
            {
                if (item.SkipProcessing && (RaportWithWrongPassword.Where(x => x.SkipProcessing).Count() == RaportWithWrongPassword.Count))
                {
                      IsSkipAll  = true;
                      this.RaisePropertyChanged(x => x.IsSkipAll);
                }
                else
                {
                    if (IsSkipAll && !item.SkipProcessing)
                    {
                        IsSkipAll = false;
                        this.RaisePropertyChanged(x=>x.IsSkipAll);
                    }
                   
                }
            }
            catch
            {
            }
            finally
            {
                canSkipAllUpdate = true;
            }
        }

        /// <summary>
        /// Obsługa zmiany stanu check boxa IsSkipAll
        /// </summary>
        protected void OnIsSkipAllChanged()
        {

            // Returns at once when the change came from Item_PropertyChanged.
            if (!canSkipAllUpdate) return;

            // Set before the loop so the SkipProcessing changes it causes are not handled as user
            // edits; the finally block restores it even if a report throws.
            canSkipProcessingUpdate = false;

            try
            {
                foreach (var item in RaportWithWrongPassword)
                {
                    item.SkipProcessing = this.IsSkipAll;
                }
                
            }
            catch
            {
            }
            finally
            {
                canSkipProcessingUpdate = true;
            }
        }
        #endregion
        #endregion

        #region control events

        public void UserControlLoaded(object sender)
        {
            const long helpId = 134542;
            this.HelpOnline.SetHelpID(sender as UserControl, helpId);
        }

        /// <summary>
        /// With IsCommonPassword set, CommonPassword overwrites every report's password, even when
        /// it is null or empty; DialogResult is then set to true.
        /// </summary>
        public void CloseWindow()
        {
            if (IsCommonPassword)
            {
                foreach (var item in RaportWithWrongPassword)
                {
                    item.Password = CommonPassword;
                }
            }
          DialogResult = true;
        }

        #endregion
        #region destructor region

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.disposedValue = true;
            }
        }
        bool disposedValue;

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion


    }
}
