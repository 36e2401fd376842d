/*
 * Pairs an HR data id with its value, compared by both parts.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One attribute of an HR component value.
    /// </summary>
    public class HrDataAttribute
    {
        public HrDataId DataId { get; }

        public HrDataValue Value { get; }

        public HrDataAttribute(HrDataId dataId, HrDataValue value)
        {
            DataId = dataId;
            Value = value;
        }

        /// <summary>
        /// The two-argument Equals is static object.Equals, so a null part matches only null.
        /// </summary>
        public override bool Equals(object obj) => obj is HrDataAttribute other && Equals(other.DataId, DataId) && Equals(other.Value, Value);

        /// <summary>
        /// XOR of both hashes, null counting as 0, so equal attributes hash alike.
        /// </summary>
        public override int GetHashCode() => (DataId?.GetHashCode() ?? 0) ^ (Value?.GetHashCode() ?? 0);
    }
}
