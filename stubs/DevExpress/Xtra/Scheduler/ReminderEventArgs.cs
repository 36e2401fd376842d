// Stands in for DevExpress (DevExpress.XtraScheduler.ReminderEventArgs): the reminders that came due at once.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);

    public class ReminderEventArgs : EventArgs
    {
        public ReminderEventArgs(IList<ReminderAlertNotification> alertNotifications)
        {
            AlertNotifications = alertNotifications;
        }

        public IList<ReminderAlertNotification> AlertNotifications { get; }
    }
}
