using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Identifies an attribute of an HR component and the kind of its value.
    /// </summary>
    public class HrDataId
    {
        public int AttrId { get; }

        public HrValueType Type { get; }

        public HrDataId(int attrId, HrValueType type)
        {
            AttrId = attrId;
            Type = type;
        }

        public override bool Equals(object obj) => obj is HrDataId other && other.AttrId == AttrId && other.Type == Type;

        public override int GetHashCode() => AttrId * 31 + (int)Type;
    }
}
