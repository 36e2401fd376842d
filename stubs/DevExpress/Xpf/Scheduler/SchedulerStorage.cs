// Stands in for DevExpress (DevExpress.Xpf.Scheduler.SchedulerStorage): holds the appointments and reports
// those inserted, changed and deleted (held back until the last EndUpdate); every RemindersCheckInterval ms
// it raises ReminderAlert for the reminders that came due, on the thread that made the storage when that
// has a synchronization context (the UI thread), else on the timer's.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerStorage
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly Timer timer;
        private readonly HashSet<Appointment> held = new HashSet<Appointment>();
        private readonly List<Appointment> inserted = new List<Appointment>();
        private readonly List<Appointment> changed = new List<Appointment>();
        private readonly List<Appointment> deleted = new List<Appointment>();
        private int remindersCheckInterval = 15000;
        private int updates;

        public SchedulerStorage()
        {
            AppointmentStorage.Items.CollectionChanged += ItemsChanged;
            timer = new Timer(_ => Tick(), null, remindersCheckInterval, remindersCheckInterval);
        }

        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();

        public event ReminderEventHandler ReminderAlert;

        public event PersistentObjectsEventHandler AppointmentsInserted;

        public event PersistentObjectsEventHandler AppointmentsChanged;

        public event PersistentObjectsEventHandler AppointmentsDeleted;

        public int RemindersCheckInterval
        {
            get => remindersCheckInterval;
            set
            {
                remindersCheckInterval = value;
                timer.Change(value, value);
            }
        }

        public Appointment CreateAppointment(AppointmentType type) => new Appointment(type);

        public void BeginUpdate()
        {
            updates++;
        }

        /// <summary>The last EndUpdate reports what changed since the first BeginUpdate.</summary>
        public void EndUpdate()
        {
            updates--;
            Report();
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var items = new HashSet<Appointment>(AppointmentStorage.Items);
            foreach (var appointment in held.Where(x => !items.Contains(x)).ToList())
            {
                held.Remove(appointment);
                appointment.Changed -= AppointmentChanged;
                deleted.Add(appointment);
            }

            foreach (var appointment in items.Where(x => !held.Contains(x)).ToList())
            {
                held.Add(appointment);
                appointment.Changed += AppointmentChanged;
                inserted.Add(appointment);
            }

            Report();
        }

        private void AppointmentChanged(Appointment appointment)
        {
            if (!changed.Contains(appointment))
                changed.Add(appointment);
            Report();
        }

        private void Report()
        {
            if (updates > 0)
                return;
            Raise(AppointmentsInserted, inserted);
            Raise(AppointmentsChanged, changed);
            Raise(AppointmentsDeleted, deleted);
        }

        private void Raise(PersistentObjectsEventHandler handler, List<Appointment> appointments)
        {
            if (appointments.Count == 0)
                return;
            var objects = appointments.ToList();
            appointments.Clear();
            handler?.Invoke(this, new PersistentObjectsEventArgs(objects));
        }

        private void Tick()
        {
            if (context != null)
                context.Post(_ => CheckReminders(), null);
            else
                CheckReminders();
        }

        private void CheckReminders()
        {
            // Nothing is raised while an update runs; the next check raises it.
            if (updates > 0)
                return;
            var now = System.DateTime.Now;
            var due = AppointmentStorage.Items.ToList().SelectMany(x => x.Reminders.ToList())
                .Where(x => x.AlertTime <= now && x.RaisedAt != x.AlertTime).ToList();
            if (due.Count == 0)
                return;
            due.ForEach(x => x.RaisedAt = x.AlertTime);
            ReminderAlert?.Invoke(this, new ReminderEventArgs(due.Select(x => new ReminderAlertNotification(x, x.Appointment)).ToList()));
        }
    }
}
