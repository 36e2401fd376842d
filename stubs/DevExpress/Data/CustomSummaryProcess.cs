// Stands in for DevExpress (DevExpress.Data.CustomSummaryProcess): the stage of a custom summary pass.
namespace DevExpress.Data
{
    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize
    }
}
