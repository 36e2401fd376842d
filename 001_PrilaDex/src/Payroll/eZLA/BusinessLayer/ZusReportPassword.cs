/*
 * Pairs a ZUS report with a password and a skip flag. PropertyChanged is raised whenever Password
 * or SkipProcessing takes a new value, so bound views can update.
 */
using PrilaDex.Payroll.eZLA.Interfaces;
using System;
using System.Runtime.CompilerServices;

namespace PrilaDex.Payroll.eZLA.BusinessLayer
{
    public class ZusReportPassword : IZusReportPassword, System.ComponentModel.INotifyPropertyChanged
    {
        #region Fields
        string password;
        bool skipProcessing;
        #endregion
        #region Properties

        /// <summary>
        /// A plain auto-property that raises no change notification, unlike the two properties
        /// below.
        /// </summary>
        public IZusReport ZusReport { get; set; }
        public string Password
        {
            get => password;
            set
            {
                // Assigning the current value raises no event; only an actual change notifies
                // listeners.
                if (value != password)
                {
                    password = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SkipProcessing
        {
            get => skipProcessing;
            set
            {
                if (value != skipProcessing)
                {
                    skipProcessing = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
        public ZusReportPassword() { }

        public ZusReportPassword(IZusReport ZusReport, string Password, bool SkipProcessing)
        {
            this.ZusReport = ZusReport;
            // Assigning through the properties makes the constructor raise change events too, but
            // no handler can be attached yet at this point.
            this.Password = Password;
            this.SkipProcessing = SkipProcessing;
        }
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}
