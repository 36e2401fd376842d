/*
 * Pairs a scheduler appointment with its form controller and exposes a shortened title and a
 * completion flag kept in step with the reminder state stored on the appointment. Setting
 * IsCompleted runs between BeginUpdate and EndUpdate and handles the two kinds of appointment
 * differently. Recurring appointments only update a local flag and dismiss the current reminder
 * when marked complete. Single appointments move the controller state between New or Dismissed and
 * OK. RemoveAllReminders dismisses reminders, and for a recurring appointment it also clears the
 * reminder list and turns the appointment into a normal one.
 */
using DevExpress.XtraScheduler;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using System;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class AppointmentInfo : IAppointmentInfo
    {
        /// <summary>
        /// Local completion flag, seeded from the stored state; for recurring appointments it is
        /// the only place a value set through IsCompleted is kept.
        /// </summary>
        private bool isCompleted;

        public ICustomAppointmentFormController Controller { get; private set; }
        public Appointment Appointment { get; private set; }

        public AppointmentInfo(Appointment appointment, ICustomAppointmentFormController controller)
        {
            Appointment = appointment;
            Controller = controller;
            // The controller must be non-null here, because its State is read at once.
            isCompleted = Controller.State == ReminderState.OK;
        }

        public string Title
        {
            get
            {
                // A subject of 80 characters comes back as its first 75; a null or short subject
                // is returned unchanged.
                if (!string.IsNullOrEmpty(Appointment.Subject) && Appointment.Subject.Length > 75)
                {
                    return Appointment.Subject.Substring(0, 75);
                }

                return Appointment.Subject;
            }
        }

        public bool IsCompleted
        {
            get
            {
                // True if either the local flag or the stored state says complete, so clearing the
                // flag on a recurring appointment whose state is OK still reads true.
                return isCompleted || Controller.State == ReminderState.OK;
            }
            set
            {
                try
                {
                    Appointment.BeginUpdate();

                    if (Appointment.IsRecurring)
                    {
                        if (value && Controller.State != ReminderState.OK)
                        {
                            DismissCurrentReminder();
                        }

                        // For recurring appointments the stored state is not changed; only the
                        // local flag follows the value.
                        isCompleted = value;
                    }
                    else
                    {
                        // New or Dismissed plus true moves to OK and dismisses the reminder; OK
                        // plus false moves to Dismissed; every other combination leaves the state
                        // as it is.
                        switch (Controller.State)
                        {
                            case ReminderState.New:
                            case ReminderState.Dismissed:
                                if (value)
                                {
                                    Controller.State = ReminderState.OK;
                                    DismissCurrentReminder();
                                }
                                break;

                            case ReminderState.OK:
                                if (!value)
                                {
                                    // Reopening only changes the state; no reminder is created
                                    // again here.
                                    Controller.State = ReminderState.Dismissed;
                                }
                                break;

                            default:
                                break;
                        }

                        // Resyncs the flag with the stored state, so a value the switch ignored
                        // does not stick.
                        isCompleted = Controller.State == ReminderState.OK;
                    }
                }
                finally
                {
                    // EndUpdate runs even if a step above throws, so the BeginUpdate is always
                    // closed.
                    Appointment.EndUpdate();
                }
            }
        }

        private void DismissCurrentReminder()
        {
            if (Appointment != null && Appointment.Reminder != null)
            {
                Appointment.Reminder.Dismiss();
            }
        }

        public void RemoveAllReminders(bool setReccurenceAsCompleted = true)
        {
            if (Appointment != null && Appointment.Reminder != null)
            {
                if (Appointment.IsRecurring)
                {
                    try
                    {
                        // The state is written before BeginUpdate, so that write is not part of
                        // the batched update.
                        if (setReccurenceAsCompleted)
                            Appointment.SetReminderState(ReminderState.OK);
                        Appointment.BeginUpdate();

                        Appointment.Reminder.Dismiss();
                        if (Appointment.Reminders != null)
                        {
                            Appointment.Reminders.Clear();
                        }

                        // With its reminders cleared, the recurring appointment is changed to a
                        // normal one through the extension method.
                        Appointment.ChangeAppointmentType(AppointmentType.Normal);
                    }
                    finally
                    {
                        Appointment.EndUpdate();
                    }
                }
                else
                {
                    // Single appointments only have their current reminder dismissed; the reminder
                    // list and the type stay as they are.
                    Appointment.Reminder.Dismiss();
                }
            }
        }

        private void ReactivateReminder()
        {
            // Builds a reminder with zero lead time whose alert time comes from DateTime.Now
            // passed through RoundUpHourToNextFullQuarter.
            var reminder = Appointment.CreateNewReminder();
            reminder.TimeBeforeStart = TimeSpan.FromMinutes(0);
            reminder.AlertTime = DateTime.Now.RoundUpHourToNextFullQuarter();
            Appointment.Reminders.Add(reminder);
        }
    }
}
