// Stands in for DevExpress (DevExpress.XtraScheduler.Appointment): a scheduled event with reminders,
// custom fields and, for a pattern, a recurrence rule; its storage learns of a change on the last EndUpdate.
using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler
{
    public class Appointment : IInternalAppointment
    {
        private int updates;

        public Appointment(AppointmentType type)
        {
            Type = type;
            if (type == AppointmentType.Pattern)
                RecurrenceInfo = new RecurrenceInfo();
        }

        public object Id { get; set; }

        public AppointmentType Type { get; private set; }

        public string Subject { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        public DateTime Start { get; set; }

        public TimeSpan Duration { get; set; }

        public DateTime End
        {
            get => Start + Duration;
            set => Duration = value - Start;
        }

        public bool AllDay { get; set; }

        public object StatusKey { get; set; }

        public object LabelKey { get; set; }

        public string TimeZoneId { get; set; }

        public int PercentComplete { get; set; }

        public bool IsDisposed { get; private set; }

        public CustomFieldCollection CustomFields { get; private set; } = new CustomFieldCollection();

        public ReminderCollection Reminders { get; private set; } = new ReminderCollection();

        /// <summary>The first reminder, or null.</summary>
        public Reminder Reminder => Reminders.Count > 0 ? Reminders[0] : null;

        public bool HasReminder => Reminders.Count > 0;

        public IRecurrenceInfo RecurrenceInfo { get; private set; }

        /// <summary>For an occurrence, the pattern it comes from.</summary>
        public Appointment RecurrencePattern { get; set; }

        public bool IsRecurring => Type != AppointmentType.Normal;

        public Reminder CreateNewReminder() => new Reminder(this);

        /// <summary>Raised with the appointment when it changed (the storage holding it listens).</summary>
        internal event Action<Appointment> Changed;

        public void BeginUpdate()
        {
            updates++;
        }

        /// <summary>The last EndUpdate reports the appointment changed.</summary>
        public void EndUpdate()
        {
            updates--;
            ReportChange();
        }

        /// <summary>Reports a change at once, or with the last EndUpdate while an update runs.</summary>
        internal void ReportChange()
        {
            if (updates == 0)
                Changed?.Invoke(this);
        }

        public void Dispose() => IsDisposed = true;

        /// <summary>A copy with the same values, reminders and custom fields.</summary>
        public Appointment Copy()
        {
            var copy = (Appointment)MemberwiseClone();
            copy.updates = 0;
            copy.Changed = null;
            copy.CustomFields = new CustomFieldCollection();
            CustomFields.CopyTo(copy.CustomFields);
            copy.Reminders = new ReminderCollection();
            foreach (var reminder in Reminders)
                copy.Reminders.Add(reminder.CopyFor(copy));
            copy.RecurrenceInfo = (RecurrenceInfo as RecurrenceInfo)?.Clone();
            return copy;
        }

        /// <summary>Takes the type, recurrence rule, reminders and custom fields of an edited copy.</summary>
        internal void ApplyFrom(Appointment copy)
        {
            Type = copy.Type;
            RecurrenceInfo = (copy.RecurrenceInfo as RecurrenceInfo)?.Clone();
            copy.CustomFields.CopyTo(CustomFields);
            Reminders.Clear();
            foreach (var reminder in copy.Reminders)
                Reminders.Add(reminder.CopyFor(this));
        }

        void IInternalAppointment.SetTypeCore(AppointmentType type)
        {
            Type = type;
            if (type == AppointmentType.Pattern && RecurrenceInfo == null)
                RecurrenceInfo = new RecurrenceInfo { Start = Start, Duration = Duration, AllDay = AllDay };
            if (type == AppointmentType.Normal)
                RecurrenceInfo = null;
        }
    }
}
