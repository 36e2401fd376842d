// Stands in for DevExpress (DevExpress.XtraScheduler.RecurrenceRange).
namespace DevExpress.XtraScheduler
{
    public enum RecurrenceRange
    {
        NoEndDate,
        OccurrenceCount,
        EndByDate
    }
}
