// Stands in for DevExpress (DevExpress.Xpf.Scheduler.UI.AppointmentFormViewModel): the view model of the
// appointment edit form, over an AppointmentFormController.
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler.UI
{
    public class AppointmentFormViewModel : ISupportServices
    {
        private readonly AppointmentFormController _controller;

        public AppointmentFormViewModel(SchedulerControl control, Appointment appointment)
            : this(control, appointment, false)
        {
        }

        public AppointmentFormViewModel(SchedulerControl control, Appointment appointment, bool readOnly)
            : this(control, appointment, readOnly, false)
        {
        }

        public AppointmentFormViewModel(SchedulerControl control, Appointment appointment, bool readOnly, bool showRecurrenceDialog)
        {
            _controller = new AppointmentFormController(control, appointment);
            Scheduler = control;
            ReadOnly = readOnly;
            ShowRecurrenceDialog = showRecurrenceDialog;
        }

        public SchedulerControl Scheduler { get; }

        /// <summary>The services the form's view supplies.</summary>
        public IServiceContainer ServiceContainer { get; } = new ServiceContainer();

        public bool ReadOnly { get; }

        public bool ShowRecurrenceDialog { get; }

        public bool IsNewAppointment => _controller.IsNewAppointment;

        public Appointment SourceAppointment => _controller.SourceAppointment;

        public Appointment EditedAppointmentCopy => _controller.EditedAppointmentCopy;

        public Appointment EditedPattern => _controller.EditedPattern;

        public string Subject
        {
            get => EditedAppointmentCopy.Subject ?? string.Empty;
            set => EditedAppointmentCopy.Subject = value;
        }

        /// <summary>True when a value of the edited copy differs from the source.</summary>
        public virtual bool IsAppointmentChanged() =>
            SourceAppointment.Subject != EditedAppointmentCopy.Subject || SourceAppointment.Start != EditedAppointmentCopy.Start
            || SourceAppointment.Duration != EditedAppointmentCopy.Duration || SourceAppointment.Description != EditedAppointmentCopy.Description;

        public void SaveAppointment() => _controller.ApplyChanges();

        public bool CanSaveAndCloseAppointment() => !ReadOnly;

        /// <summary>Removes the source appointment from the storage.</summary>
        public void RemoveAppointment() => Scheduler.Storage.AppointmentStorage.Items.Remove(SourceAppointment);

        public bool CanRemoveAppointment() => !ReadOnly && !IsNewAppointment;

        /// <summary>Drops the edits; the source appointment keeps its values.</summary>
        public void CancelEditing()
        {
        }

        /// <summary>Takes the custom fields set on the source appointment into the edited copy, so saving keeps them.</summary>
        protected void FillCustomFields() => SourceAppointment.CustomFields.CopyTo(EditedAppointmentCopy.CustomFields);

        protected T GetService<T>() where T : class => ServiceContainer.GetService<T>();

        protected virtual string GetTimeEditMask() => "HH:mm";
    }
}
