// Stands in for DevExpress (DevExpress.Xpf.Scheduler.UI.AppointmentFormController): edits a copy of an
// appointment and writes it back on ApplyChanges.
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler.UI
{
    public class AppointmentFormController
    {
        public AppointmentFormController(SchedulerControl control, Appointment appointment)
        {
            Control = control;
            SourceAppointment = appointment;
            EditedAppointmentCopy = appointment.Copy();
            IsNewAppointment = !control.Storage.AppointmentStorage.Items.Contains(appointment);
        }

        public SchedulerControl Control { get; }

        public Appointment SourceAppointment { get; }

        public Appointment EditedAppointmentCopy { get; }

        /// <summary>The pattern whose rule is edited: the copy itself for a pattern, else the source's pattern.</summary>
        public Appointment EditedPattern =>
            EditedAppointmentCopy.Type == AppointmentType.Pattern ? EditedAppointmentCopy : SourceAppointment.RecurrencePattern;

        public bool IsNewAppointment { get; }

        /// <summary>Copies the edited values to the source appointment; a new appointment is added to the storage.</summary>
        public virtual void ApplyChanges()
        {
            var source = SourceAppointment;
            var copy = EditedAppointmentCopy;
            source.BeginUpdate();
            source.Subject = copy.Subject;
            source.Description = copy.Description;
            source.Location = copy.Location;
            source.Start = copy.Start;
            source.Duration = copy.Duration;
            source.AllDay = copy.AllDay;
            source.StatusKey = copy.StatusKey;
            source.LabelKey = copy.LabelKey;
            source.TimeZoneId = copy.TimeZoneId;
            source.PercentComplete = copy.PercentComplete;
            source.ApplyFrom(copy);
            source.EndUpdate();
            if (IsNewAppointment && !Control.Storage.AppointmentStorage.Items.Contains(source))
                Control.Storage.AppointmentStorage.Items.Add(source);
        }
    }
}
