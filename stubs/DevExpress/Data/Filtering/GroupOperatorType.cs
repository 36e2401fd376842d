// Stands in for DevExpress (DevExpress.Data.Filtering.GroupOperatorType).
namespace DevExpress.Data.Filtering
{
    public enum GroupOperatorType
    {
        And,
        Or
    }
}
