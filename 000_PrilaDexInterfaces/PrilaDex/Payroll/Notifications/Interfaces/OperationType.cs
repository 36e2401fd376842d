namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// What was done to the object a notification is about.
    /// </summary>
    public enum OperationType
    {
        Insert,
        Update,
        Delete,
        Modify,
        New,
        New_And_Delete_Connection,
        Other
    }
}
