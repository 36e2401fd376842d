// Stands in for the database table of reminders and of the reminder types' settings
// (IReminderRepository): rows kept in memory; the lists handed out hold copies of the rows, whose
// changes since they were handed out (or last saved) SaveReminders writes back, and which
// RefreshReminder reloads.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;

namespace Stubs.Host
{
    public class ReminderRepository : IReminderRepository
    {
        /// <summary>
        /// The lists handed out, each with copies of what it held when handed out or last saved.
        /// </summary>
        private readonly Dictionary<ObservableCollection<Reminder>, List<Reminder>> handedOut = new Dictionary<ObservableCollection<Reminder>, List<Reminder>>();

        public List<Reminder> Rows { get; } = new List<Reminder>();

        public Dictionary<ReminderType, ReminderTypeSettings> Settings { get; } = new Dictionary<ReminderType, ReminderTypeSettings>();

        public ObservableCollection<Reminder> GetAllRemindersList()
        {
            return HandOut(Rows);
        }

        public ObservableCollection<Reminder> GetRemindersListForEmployees(IEnumerable<int> employeeIds)
        {
            return HandOut(Rows.Where(x => employeeIds.Contains(x.EmployeeId)));
        }

        /// <summary>
        /// New reminders (Id 0) get the next id, changed ones overwrite their row, and those taken
        /// out of a list handed out are deleted; a reminder a list holds unchanged is not written.
        /// </summary>
        public bool SaveReminders()
        {
            foreach (var list in handedOut)
            {
                foreach (var reminder in list.Key.Where(x => !list.Value.Any(held => Same(held, x))))
                {
                    if (reminder.Id == 0)
                    {
                        reminder.Id = Rows.Select(x => x.Id).DefaultIfEmpty().Max() + 1;
                    }
                    var row = Rows.FirstOrDefault(x => x.Id == reminder.Id);
                    if (row == null)
                    {
                        Rows.Add(row = new Reminder());
                    }
                    Copy(reminder, row);
                }
                Rows.RemoveAll(x => list.Value.Any(held => held.Id == x.Id) && !list.Key.Any(r => r.Id == x.Id));
                list.Value.Clear();
                list.Value.AddRange(list.Key.Select(x => Copy(x, new Reminder())));
            }
            return true;
        }

        public ReminderTypeSettings GetSettings(ReminderType type)
        {
            return Settings.TryGetValue(type, out var settings) ? settings : null;
        }

        /// <summary>
        /// Gives the reminder in the lists handed out its stored values again.
        /// </summary>
        public void RefreshReminder(int id)
        {
            var row = Rows.FirstOrDefault(x => x.Id == id);
            foreach (var reminder in handedOut.Keys.SelectMany(x => x).Concat(handedOut.Values.SelectMany(x => x)).Where(x => x.Id == id))
            {
                if (row != null)
                {
                    Copy(row, reminder);
                }
            }
        }

        public Reminder GetReminder(int id)
        {
            var row = Rows.FirstOrDefault(x => x.Id == id);
            return row == null ? null : Copy(row, new Reminder());
        }

        public void Dispose()
        {
            handedOut.Clear();
        }

        private ObservableCollection<Reminder> HandOut(IEnumerable<Reminder> rows)
        {
            var list = new ObservableCollection<Reminder>(rows.Select(x => Copy(x, new Reminder())));
            handedOut.Add(list, list.Select(x => Copy(x, new Reminder())).ToList());
            return list;
        }

        private static bool Same(Reminder a, Reminder b)
        {
            return a.Id == b.Id && a.EmployeeId == b.EmployeeId && a.Type == b.Type && a.State == b.State && a.Subject == b.Subject && a.Start == b.Start;
        }

        private static Reminder Copy(Reminder from, Reminder to)
        {
            to.Id = from.Id;
            to.EmployeeId = from.EmployeeId;
            to.Type = from.Type;
            to.State = from.State;
            to.Subject = from.Subject;
            to.Start = from.Start;
            return to;
        }
    }
}
