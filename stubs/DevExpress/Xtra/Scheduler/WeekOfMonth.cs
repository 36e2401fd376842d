// Stands in for DevExpress (DevExpress.XtraScheduler.WeekOfMonth).
namespace DevExpress.XtraScheduler
{
    public enum WeekOfMonth
    {
        None,
        First,
        Second,
        Third,
        Fourth,
        Last
    }
}
