using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Identifies an attribute of an HR component and the kind of its value; the empty id (no
    /// component, no attribute) stands for none.
    /// </summary>
    public class HrDataId
    {
        public int CompId { get; }

        public int AttrId { get; }

        public HrValueType Type { get; }

        /// <summary>
        /// Component of the family members reported to the insurance (a spouse is kept under 8409).
        /// </summary>
        public const int R0ZatrZasadUbysp = 8387;

        public HrDataId(int attrId, HrValueType type)
        {
            AttrId = attrId;
            Type = type;
        }

        public HrDataId(int compId, int attrId, HrValueType type)
            : this(attrId, type)
        {
            CompId = compId;
        }

        public HrDataId()
        {
        }

        public override bool Equals(object obj) => obj is HrDataId other && other.CompId == CompId && other.AttrId == AttrId && other.Type == Type;

        public override int GetHashCode() => (CompId * 31 + AttrId) * 31 + (int)Type;

        public static bool operator ==(HrDataId left, HrDataId right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(HrDataId left, HrDataId right) => !(left == right);
    }
}
