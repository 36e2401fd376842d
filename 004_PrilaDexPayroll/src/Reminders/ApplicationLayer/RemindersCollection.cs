/*
 * Observable list of reminder groups for binding; RemindersCount adds up the reminders of all
 * groups again on each read.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class RemindersCollection : ObservableCollection<RemindersCollectionData>
    {
        public int RemindersCount
        {
            get
            {
                return this.Sum(x => x.Reminders.Count);
            }
        }
    }
}
