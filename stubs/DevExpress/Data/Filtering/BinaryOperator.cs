// Stands in for DevExpress (DevExpress.Data.Filtering.BinaryOperator): compares a property with a value.
namespace DevExpress.Data.Filtering
{
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
        {
            PropertyName = propertyName;
            Value = value;
            OperatorType = type;
        }

        /// <summary>
        /// This stub stores the raw property name and value, whereas DevExpress's BinaryOperator
        /// holds them as LeftOperand and RightOperand criteria operators.
        /// </summary>
        public string PropertyName { get; }

        public object Value { get; }

        public BinaryOperatorType OperatorType { get; }

        public override string LegacyToString()
        {
            string op;
            switch (OperatorType)
            {
                case BinaryOperatorType.NotEqual: op = "<>"; break;
                case BinaryOperatorType.Greater: op = ">"; break;
                case BinaryOperatorType.Less: op = "<"; break;
                case BinaryOperatorType.LessOrEqual: op = "<="; break;
                case BinaryOperatorType.GreaterOrEqual: op = ">="; break;
                default: op = "="; break;
            }
            return "[" + PropertyName + "] " + op + " " + FormatValue(Value);
        }
    }
}
