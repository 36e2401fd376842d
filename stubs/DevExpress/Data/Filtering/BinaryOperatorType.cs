// Stands in for DevExpress (DevExpress.Data.Filtering.BinaryOperatorType).
namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual
    }
}
