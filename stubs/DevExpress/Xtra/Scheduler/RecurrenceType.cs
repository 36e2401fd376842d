// Stands in for DevExpress (DevExpress.XtraScheduler.RecurrenceType).
namespace DevExpress.XtraScheduler
{
    public enum RecurrenceType
    {
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Minutely,
        Hourly
    }
}
