// Stands in for DevExpress (DevExpress.Data.Filtering.GroupOperator): joins criteria with And/Or; null
// operands are left out.
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = operands.Where(o => !ReferenceEquals(o, null)).ToArray();
        }

        public GroupOperatorType OperatorType { get; }

        /// <summary>
        /// This stub uses a fixed array, whereas in DevExpress Operands is a
        /// CriteriaOperatorCollection that can be added to.
        /// </summary>
        public CriteriaOperator[] Operands { get; }

        public override string LegacyToString()
        {
            if (Operands.Length == 1)
                return Operands[0].LegacyToString();
            var glue = OperatorType == GroupOperatorType.And ? " And " : " Or ";
            return string.Join(glue, Operands.Select(o => o is GroupOperator ? "(" + o.LegacyToString() + ")" : o.LegacyToString()));
        }
    }
}
