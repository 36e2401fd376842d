/*
 * Backs the reminder editing form on a DevExpress scheduler. The view model wraps an appointment,
 * offers lead times built from an enum, and keeps the employees the reminder is for. Each
 * constructor builds a CustomAppointmentFormController over the same scheduler and appointment and
 * seeds the lead-time selection; only the constructor that receives employee lists fills them.
 * Saving batches storage changes, gives the first selected employee to the edited appointment and
 * creates a separate appointment for each other one, then sets DialogResult. Save, remove and
 * cancel share the windowsIsClosing flag, so a cancel that arrives after closing has begun does
 * nothing.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.CMNLibs.Events;
using PrilaDex.Payroll.ApplicationLayer.Managers.FlagsIndicatorManagers;
using PrilaDex.Payroll.ApplicationLayer.Services.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Services;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Enums;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using PrilaDex.Common.Tools;
using DevExpress.Xpf.Scheduler.UI;
using DevExpress.Xpf.Scheduler;
using System.Globalization;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    /// <summary>
    /// ImplementIDataErrorInfo makes the generated POCO proxy implement IDataErrorInfo; in such
    /// view models a method named On&lt;Property&gt;Changed, like OnReminderSpansSelectedChanged,
    /// is called after that virtual property changes.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class NewReminderViewModel : AppointmentFormViewModel
    {
        private SchedulerControl scheduler;
        private Appointment appointment;
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Set to true when save, remove or a confirmed cancel starts closing the window, and
        /// checked by CancelCustomEditing so it neither prompts nor cancels again; save sets it
        /// back to false if saving throws.
        /// </summary>
        bool windowsIsClosing;

        /// <summary>
        /// Looked up through the DevExpress service container on every access rather than stored.
        /// </summary>
        protected IMessageBoxService MessageBoxService { get { return this.GetService<IMessageBoxService>(); } }

        public CustomAppointmentFormController Controller { get; private set; }

        public IUnityContainer Container { get; set; }

        /// <summary>
        /// Being a KeyValuePair struct, an unmatched lookup yields a pair with a null Key, which
        /// FillReminderSpans uses to tell that no entry was found.
        /// </summary>
        public virtual KeyValuePair<string, TimeSpan> ReminderSpansSelected { get; set; }

        public Dictionary<string, TimeSpan> ReminderSpans { get; set; }

        public virtual ObservableCollection<EmplData> EmployeeList { get; set; }

        /// <summary>
        /// Items are cast to EmplData on save. The first and third constructors leave this null, so
        /// save skips employee handling.
        /// </summary>
        public virtual List<Object> SelectedEmployee { get; set; }

        /// <summary>
        /// Snapshot of the selection taken at construction, compared with SelectedEmployee in
        /// IsAppointmentChanged.
        /// </summary>
        public virtual List<Object> SelectedEmployeeBase { get; set; }

        /// <summary>
        /// Stays null while the form is open; set to true after a save or removal and false after a
        /// cancel.
        /// </summary>
        public virtual Nullable<bool> DialogResult { get; set; }

        /// <summary>
        /// False for vacation, child care and document reminder types, true for every other type.
        /// </summary>
        public virtual Boolean OptionsVisibility { get; set;  }

        /// <summary>
        /// The lead-time list is filled with a null appointment, so only the zero-span entry is
        /// selected and the reminder itself is left unchanged.
        /// </summary>
        public NewReminderViewModel(IUnityContainer container, SchedulerControl control, Appointment apt)
          : base(control, apt)
        {
            windowsIsClosing = false;
            Container = container;
            eventAggregator = Container.Resolve<IEventAggregator>();
            scheduler = control;
            appointment = apt;
            // The controller must exist before FillReminderSpans gets an appointment, because that
            // method then reads Controller.IsNewAppointment.
            this.Controller = new CustomAppointmentFormController(scheduler, appointment);
            SetOptionsVisibility(apt);
            FillReminderSpans(null);           
        }

        /// <summary>
        /// The list parameters share names with the properties; in this body the bare names mean
        /// the parameters and the this. prefix means the properties.
        /// </summary>
        public NewReminderViewModel(IUnityContainer container, SchedulerControl control, Appointment apt, bool readOnly, List<EmplData> SelectedEmployee, List<EmplData> EmployeeList)
          : base(control, apt, readOnly)
        {
            windowsIsClosing = false;
            Container = container;
            eventAggregator = Container.Resolve<IEventAggregator>();
            scheduler = control;
            appointment = apt;
            this.Controller = new CustomAppointmentFormController(scheduler, appointment);
            SetOptionsVisibility(apt);
            FillReminderSpans(apt);
            
            if (Controller.IsNewAppointment)
            {
                // Takes the matching items out of EmployeeList by id, so the selection holds the
                // same instances as the list. Example: list ids 1, 2, 3 and selected ids 3 and 5
                // give a selection of just the item with id 3.
                this.SelectedEmployee = new List<Object>(EmployeeList.Where(r => SelectedEmployee.Any(r2 => r2.id == r.id)).ToList());
                this.SelectedEmployeeBase = new List<Object>(this.SelectedEmployee);
                this.EmployeeList = new ObservableCollection<EmplData>(EmployeeList);
            }
            else
            if (!string.IsNullOrEmpty(Controller.EmployeeData) && Controller.EmployeeId > 0)
            {
                EmplData selected = new EmplData();
                selected.DisplayName = Controller.EmployeeData;
                selected.id = Controller.EmployeeId;

                this.SelectedEmployee = new List<Object>();
                this.SelectedEmployee.Add(selected);
                this.SelectedEmployeeBase = new List<Object>(this.SelectedEmployee);

                this.EmployeeList = new ObservableCollection<EmplData>();
                this.EmployeeList.Add(selected);
            }            
        }

        public NewReminderViewModel(IUnityContainer container, SchedulerControl control, Appointment apt, bool readOnly, bool showRecurrenceDialog)
        : base(control, apt, readOnly, showRecurrenceDialog)
        {
            windowsIsClosing = false;
            Container = container;
            eventAggregator = Container.Resolve<IEventAggregator>();
            scheduler = control;
            appointment = apt;
            this.Controller = new CustomAppointmentFormController(scheduler, appointment);
            FillReminderSpans(null);
            SetOptionsVisibility(apt);
        }

        private void SetOptionsVisibility(Appointment apt)
        {
            OptionsVisibility = !(apt.GetReminderType() == ReminderType.Vacation || apt.GetReminderType() == ReminderType.VacationAll || 
                                  apt.GetReminderType() == ReminderType.ChildCare || apt.GetReminderType() == ReminderType.ChildCareAll ||
                                  apt.GetReminderType() == ReminderType.DocumentsBeginWork || apt.GetReminderType() == ReminderType.DocumentsReport);
        }

        /// <summary>
        /// Rebuilds the lead-time dictionary, then selects the existing appointment's own lead
        /// time, the enum default for a new one, or zero when there is no reminder. Descriptions
        /// must be unique, since Dictionary.Add throws on a repeated key.
        /// </summary>
        public void FillReminderSpans(Appointment apt)
        {
            ReminderSpans = new Dictionary<string, TimeSpan>();
            TimeSpan defaultTimeSpan = TimeSpan.Zero;

            foreach (SnoozeTimeNewReminder d in Enum.GetValues(typeof(SnoozeTimeNewReminder)).Cast<SnoozeTimeNewReminder>())
            {
                ReminderSpans.Add(((Enum)d).GetDescription(), d.GetTimeSpan());

                // If several values are flagged as default, the last in enum order wins; if none
                // is, the default stays zero.
                if (d.GetIsDefaultTimeSpan())
                {
                    defaultTimeSpan = d.GetTimeSpan();
                }
            }
            
            // An existing appointment keeps its own lead time; if that value is not in the list,
            // FirstOrDefault gives a pair with a null key and zero span, which the last step then
            // does not write back, so the reminder keeps its lead time.
            if (apt != null && apt.Reminder != null && !Controller.IsNewAppointment)
            {
                ReminderSpansSelected = ReminderSpans.FirstOrDefault(x => x.Value.Equals(apt.Reminder.TimeBeforeStart));
            }

            else if (apt != null && apt.Reminder != null)
            {
                // If the default span is not in the list, Key is null and the reminder keeps the
                // lead time it already had.
                ReminderSpansSelected = ReminderSpans.FirstOrDefault(x => x.Value.Equals(defaultTimeSpan));
            }
            
            else
            {
                // This branch runs when apt is null or has no reminder; with apt null only the
                // selection is set. A missing reminder is created with zero lead time and alert
                // time equal to the start.
                if (apt != null)
                {
                    Reminder pp = apt.CreateNewReminder();
                    pp.TimeBeforeStart = TimeSpan.Zero;
                    pp.AlertTime = apt.Start;
                    apt.Reminders.Add(pp);
                }

                ReminderSpansSelected = ReminderSpans.FirstOrDefault(x => x.Value.Equals(TimeSpan.Zero));
            }

            // Example: a new appointment with a reminder and a default of, say, 15 minutes found
            // in the list gets TimeBeforeStart set to 15 minutes.
            if (apt != null && apt.Reminder != null && ReminderSpansSelected.Key != null)
            {
                apt.Reminder.TimeBeforeStart = ReminderSpansSelected.Value;
            }
        }

        /// <summary>
        /// Applies the chosen lead time to the edited copy, not the source appointment. If the copy
        /// has no reminder, one with zero lead time alerting at the start is added first.
        /// </summary>
        public void OnReminderSpansSelectedChanged()
        {
            if (EditedAppointmentCopy.Reminder == null)
            {
                Reminder pp = EditedAppointmentCopy.CreateNewReminder();
                pp.TimeBeforeStart = TimeSpan.FromMinutes(0);
                pp.AlertTime = EditedAppointmentCopy.Start;
                EditedAppointmentCopy.Reminders.Add(pp);
            }

            EditedAppointmentCopy.Reminder.TimeBeforeStart = ReminderSpansSelected.Value;
        }

        public void SaveAndCloseCustomAppointment()
        {
            try
            {
                // Batches the new copies and the save into one storage update; if anything throws,
                // EndUpdate still runs, the error is shown and the dialog stays open.
                scheduler.Storage.BeginUpdate();

                // With zero lead time the reminder is dismissed before the appointment is saved.
                if (EditedAppointmentCopy.Reminder.TimeBeforeStart.Equals(TimeSpan.Zero)) 
                    EditedAppointmentCopy.Reminder.Dismiss();

                var login = Container.Resolve<ILoginService>();

                if (SelectedEmployee != null)
                {
                    // An item that is not EmplData makes Cast throw, and the catch below shows
                    // that as an error.
                    List<EmplData> employees = SelectedEmployee.Cast<EmplData>().ToList();

                    if (employees != null && employees.Count > 0)
                    {
                        IReminderUIService ReminderUIservice = Container.Resolve<IReminderUIService>();

                        // Each employee after the first gets an appointment of its own, built from
                        // the edited copy. Example: with A, B and C selected, B and C get new
                        // appointments and A is written to this one.
                        foreach (EmplData employee in employees.Skip(1))
                        {
                            Appointment newAppointment = scheduler.Storage.CreateAppointment(AppointmentType.Normal);
                            ReminderUIservice.CreateAppointment(ReminderType.PersonalEvent, newAppointment, employee, EditedAppointmentCopy);
                        }
                        
                        Controller.EmployeeId = employees[0].id;
                        Controller.EmployeeData = employees[0].DisplayName;
                    }
                }    

                // A new reminder is saved as an active personal event. An existing one with no
                // selection list has its employee cleared.
                if (Controller.IsNewAppointment)
                {
                    Controller.ReminderType = ReminderType.PersonalEvent;
                    Controller.State = ReminderState.Active;
                }
                else
                if (SelectedEmployee == null)
                {
                    Controller.EmployeeId = 0;
                    Controller.EmployeeData = string.Empty;
                }
                
                if (login != null && login.CurrentUser != null)
                {
                    Controller.UserId = login.CurrentUser.Id;
                }

                FillCustomFields();

                // Set before SaveAppointment so a cancel raised while the window closes does
                // nothing.
                windowsIsClosing = true;
                this.SaveAppointment();
            }
            catch (Exception ex)
            {
                windowsIsClosing = false;
                MessageBoxService.ShowMessage(ex.Message, Container.Resolve<IApplicationInfo>().ProductName, MessageButton.OK, MessageIcon.Error);
                return;
            }
            finally
            {
                scheduler.Storage.EndUpdate();
            }

            // Reached only when saving did not throw, because the catch returns before this line.
            DialogResult = true;
        }

        /// <summary>
        /// Saving also needs a non-empty subject, on top of the base form's own checks.
        /// </summary>
        public bool CanSaveAndCloseCustomAppointment()
        {
            return this.Subject.Length > 0 && this.CanSaveAndCloseAppointment();
        }

        /// <summary>
        /// Returns at the first difference found: a switch between normal and pattern type, the
        /// recurrence rules, the plain fields, reminder lead times by position, then the employee
        /// selection. Any exception while comparing counts as a change.
        /// </summary>
        public override bool IsAppointmentChanged()
        {
            try
            {
                if ((SourceAppointment.Type == AppointmentType.Normal) && (EditedAppointmentCopy.Type == AppointmentType.Pattern) ||
                    (SourceAppointment.Type == AppointmentType.Pattern) && (EditedAppointmentCopy.Type == AppointmentType.Normal))
                    return true;

                bool result; int n;
                // For a pattern, the edited recurrence rules are read from EditedPattern rather
                // than EditedAppointmentCopy.
                if (SourceAppointment.Type == AppointmentType.Pattern)
                {
                    IRecurrenceInfo s = SourceAppointment.RecurrenceInfo;
                    IRecurrenceInfo e = EditedPattern.RecurrenceInfo;
                    if ((s.Start != e.Start) || (s.AllDay != e.AllDay) || (s.DayNumber != e.DayNumber) ||
                        (s.Duration != e.Duration) || (s.End != e.End) || (s.Month != e.Month) || (s.OccurrenceCount != e.OccurrenceCount) ||
                        (s.Periodicity != e.Periodicity) || (s.Range != e.Range) || (s.Type != e.Type) || (s.WeekDays != e.WeekDays) ||
                        (s.WeekOfMonth != e.WeekOfMonth))
                        return true;
                }

                result = (SourceAppointment.Start != EditedAppointmentCopy.Start) ||
                    (SourceAppointment.Duration != EditedAppointmentCopy.Duration) ||
                    (SourceAppointment.AllDay != EditedAppointmentCopy.AllDay) ||
                    (SourceAppointment.Subject != EditedAppointmentCopy.Subject) ||
                    (SourceAppointment.Location != EditedAppointmentCopy.Location) ||
                    (!Object.Equals(SourceAppointment.StatusKey, EditedAppointmentCopy.StatusKey)) ||
                    (!Object.Equals(SourceAppointment.LabelKey, EditedAppointmentCopy.LabelKey)) ||
                    (SourceAppointment.Description != EditedAppointmentCopy.Description) ||
                    (SourceAppointment.TimeZoneId != EditedAppointmentCopy.TimeZoneId) ||
                    (SourceAppointment.HasReminder != EditedAppointmentCopy.HasReminder) ||
                    (SourceAppointment.PercentComplete != EditedAppointmentCopy.PercentComplete);
                if (result)
                    return true;

                // Reminders are compared pairwise by index, so the same lead times in another
                // order count as a change.
                n = SourceAppointment.Reminders.Count;
                if (EditedAppointmentCopy.Reminders.Count != n)
                    return true;
                for (int i = 0; i < n; i++)
                {
                    if (SourceAppointment.Reminders[i].TimeBeforeStart != EditedAppointmentCopy.Reminders[i].TimeBeforeStart)
                        return true;
                }

                if ((SelectedEmployee == null && SelectedEmployeeBase != null) ||
                    (SelectedEmployee != null && SelectedEmployeeBase == null))
                    return true;

                // With no lists on either side, as after the first or third constructor, only the
                // appointment fields decide.
                if ((SelectedEmployee == null && SelectedEmployeeBase == null))
                    return false;

                // Both lists are sorted and compared item by item with default equality. If
                // sorting throws, the catch reports a change.
                if ((SelectedEmployee != null && SelectedEmployeeBase != null))
                    result = !SelectedEmployee.OrderBy(t => t).SequenceEqual(SelectedEmployeeBase.OrderBy(t => t));

                return result;
            }
            catch
            {
                return true;
            }
        }
      
        /// <summary>
        /// Without changes it cancels at once. With changes it asks a yes/no question worded for a
        /// new or an existing reminder, and cancels only on Yes. On No the form stays open and
        /// DialogResult stays null.
        /// </summary>
        public void CancelCustomEditing()
        {
            if (!windowsIsClosing)
            {
                if (IsAppointmentChanged())
                {
                    IApplicationInfo app = Container.Resolve<IApplicationInfo>();
                    MessageResult msg = MessageResult.OK;
                    if (!Controller.IsNewAppointment)
                    {
                        msg = MessageBoxService.ShowMessage(
                        "Czy przerwać edycję przypomnienia?\r\n" +
                        "Zmienione dane nie zostaną zapisane.",
                        app.ProductName,
                        MessageButton.YesNo,
                        MessageIcon.Question);
                    }
                    else
                    {
                        msg = MessageBoxService.ShowMessage(
                        "Czy przerwać dodawanie nowego przypomnienia?\r\n" +
                        "Wprowadzone dane nie zostaną zapisane.",
                        app.ProductName,
                        MessageButton.YesNo,
                        MessageIcon.Question);
                    }

                    if (msg == MessageResult.Yes)
                    {                        
                        // Set before CancelEditing so a second cancel call during closing does not
                        // ask again.
                        windowsIsClosing = true;
                        this.CancelEditing();
                        DialogResult = false;
                    }                    
                }
                else
                {               
                    this.CancelEditing();
                    DialogResult = false;
                }
            }
        }

        /// <summary>
        /// After a yes/no confirmation, removes the reminder and closes with DialogResult true. For
        /// an occurrence of a recurring series, the stored pattern with the matching id is also
        /// removed from storage, after the base removal.
        /// </summary>
        public void RemoveCustomAppointment()
        {
            IApplicationInfo app = Container.Resolve<IApplicationInfo>();
            if (MessageBoxService.ShowMessage("Czy usunąć przypomnienie?", app.ProductName, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
            {
                windowsIsClosing = true;

                if (appointment.IsRecurring && appointment.RecurrencePattern != null && appointment.RecurrencePattern.Id != null)
                {
                    Appointment apt = scheduler.Storage.AppointmentStorage.Items.Where(x => x.Id == appointment.RecurrencePattern.Id).FirstOrDefault();
                    // When no stored appointment has the pattern's id, nothing is removed, yet the
                    // flag and DialogResult are still set below.
                    if (apt != null)
                    {              
                        this.RemoveAppointment();
                        scheduler.Storage.AppointmentStorage.Items.Remove(apt);
                    }
                }
                else
                {
                    this.RemoveAppointment();
                }

                DialogResult = true;
            }
        }

        public bool CanRemoveCustomAppointment()
        {
            return this.CanRemoveAppointment();
        }

        /// <summary>
        /// Time fields use the current culture's short time pattern as their edit mask, for example
        /// h:mm tt under en-US or HH:mm under pl-PL.
        /// </summary>
        protected override string GetTimeEditMask()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }

        /// <summary>
        /// Attaches a help topic id to the loaded control. A sender that is not a UserControl is
        /// passed on as null.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            IHelpOnline helpOnline = Container.Resolve<IHelpOnline>();
            helpOnline.SetHelpID(sender as UserControl, 139195L);
        }
    }


    /// <summary>
    /// Holds the form view model as an object for the window to bind to and adds no behaviour of
    /// its own.
    /// </summary>
    public class NewReminderWindowViewModel
    {
        public object ViewModel { get; private set; }

        public NewReminderWindowViewModel(NewReminderViewModel newReminderControlViewModel)
        {
            ViewModel = newReminderControlViewModel;
        }
    }
}
