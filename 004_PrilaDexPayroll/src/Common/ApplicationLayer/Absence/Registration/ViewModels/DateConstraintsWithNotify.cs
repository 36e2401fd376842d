/*
 * Holds date-editing constraints for absence registration and raises PropertyChanged whenever one
 * of them actually changes, so bound controls refresh. Each overridden property keeps its own
 * backing field and notifies only when the new value differs. The two edit flags also announce the
 * derived CanEdit and AnyBlocked properties. Outside callers can change only the edit flags,
 * through the two Update methods, because the setters are protected.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels
{
    /// <summary>
    /// Date constraints which, when updated, send the updated version
    /// of themselves to bound children (GUI).
    /// 
    /// Note: DefaultDate has no update method.
    /// </summary>
    public class DateConstraintsWithNotify : DateConstraints, INotifyPropertyChanged
    {

        #region Overriden bindable properties

        public override bool CanEditBegin
        {
            get
            {
                return CanEditBeginValue;
            }
            protected set
            {
                // Comparing first means assigning the same value raises no events, so bindings
                // aren't refreshed needlessly.
                if (CanEditBeginValue != value)
                {
                    CanEditBeginValue = value;
                    NotifyPropertyChanged();
                    // CanEdit and AnyBlocked have no setters and are computed from both flags, so
                    // binders must be told to re-read them whenever either flag changes.
                    NotifyPropertyChanged("CanEdit");
                    NotifyPropertyChanged("AnyBlocked");
                }
            }
        }

        public override bool CanEditEnd
        {
            get
            {
                return CanEditEndValue;
            }
            protected set
            {
                if (CanEditEndValue != value)
                {
                    CanEditEndValue = value;
                    // Same notification order as CanEditBegin: the flag itself, then both derived
                    // properties.
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("CanEdit");
                    NotifyPropertyChanged("AnyBlocked");
                }
            }
        }

        public override DateTime MinBegin
        {
            get { return MinBeginValue; }
            protected set
            {
                // Only MinBegin is announced, because neither derived property reads the minimum
                // dates.
                if (MinBeginValue != value)
                {
                    MinBeginValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public override DateTime MinEnd
        {
            get { return MinEndValue; }
            protected set
            {
                if (MinEndValue != value)
                {
                    MinEndValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public override DateTime? DefaultDate
        {
            get { return DefaultDateValue; }
            protected set
            {
                if (DefaultDateValue != value)
                {
                    DefaultDateValue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Example: begin editable and end locked gives CanEdit true and AnyBlocked true. Both
        /// locked gives CanEdit false and AnyBlocked true. Both editable gives CanEdit true and
        /// AnyBlocked false.
        /// </summary>
        public bool CanEdit { get { return CanEditBegin || CanEditEnd; } }
        public bool AnyBlocked { get { return !CanEditBegin || !CanEditEnd; } }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Backing fields for overriden properties

        bool CanEditBeginValue;
        bool CanEditEndValue;
        /// <summary>
        /// C# runs field initializers before the base constructor, so these defaults are in place
        /// before base code runs.
        /// </summary>
        DateTime MinBeginValue = DateTime.MinValue;
        DateTime MinEndValue = DateTime.MinValue;
        DateTime? DefaultDateValue;

        #endregion


        #region Constructors

        public DateConstraintsWithNotify(bool canEditBegin, bool canEditEnd, DateTime minBegin, DateTime minEnd, DateTime? defaultDate)
            : base(canEditBegin, canEditEnd, minBegin, minEnd, defaultDate)
        {
        }

        /// <summary>
        /// Copies all five values from any DateConstraints, giving a notifying version of a plain
        /// constraint set.
        /// </summary>
        public DateConstraintsWithNotify(DateConstraints dc)
            : base(dc.CanEditBegin, dc.CanEditEnd, dc.MinBegin, dc.MinEnd, dc.DefaultDate)
        {
        }



        #endregion


        /// <summary>
        /// When no name is passed, CallerMemberName fills in the calling property's name. With no
        /// subscribers the event is null and nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Public way to change the flag from outside, since the property setter is protected.
        /// </summary>
        public void UpdateCanEditBegin(bool newVal)
        {
            // Nofity is fired inside CanEditBegin setter.
            CanEditBegin = newVal;
        }

        public void UpdateCanEditEnd(bool newVal)
        {
            CanEditEnd = newVal;
        }
    }
}
