using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One value (row) of an HR component over a date range, with its attributes. Index is the
    /// row's 1-based position in the component, or int.MinValue for a row still to be added.
    /// </summary>
    public class HrDataComponentValue
    {
        private readonly List<HrDataAttribute> attributes;

        public int CompId { get; }

        public DateRange Range { get; }

        public int Index { get; }

        /// <summary>
        /// The packet (group of values entered together) of a read value; int.MinValue when none.
        /// </summary>
        public int PacketId { get; private set; } = int.MinValue;

        /// <summary>
        /// True for a value read from the component's global (company-wide) values.
        /// </summary>
        public bool IsGlobal { get; private set; }

        public bool HasAnyAttributes => attributes.Any();

        public IEnumerable<HrDataAttribute> Attributes => attributes;

        public HrDataComponentValue(int compId, DateRange range, int index, IEnumerable<HrDataAttribute> attributes)
        {
            CompId = compId;
            Range = range;
            Index = index;
            this.attributes = attributes?.ToList() ?? new List<HrDataAttribute>();
        }

        public static HrDataComponentValue CreateForAdd(int compId, DateRange range, int index) => new HrDataComponentValue(compId, range, index, null);

        public static HrDataComponentValue CreateForUpdate(int compId, DateRange range) => new HrDataComponentValue(compId, range, 0, null);

        public static HrDataComponentValue CreateForAdd(int compId, DateRange range) => CreateForAdd(compId, range, int.MinValue);

        /// <summary>
        /// An empty value with the empty range: it changes nothing until attributes or a range are given.
        /// </summary>
        public static HrDataComponentValue CreateForUpdate(int compId) => CreateForUpdate(compId, new DateRange());

        public static HrDataComponentValue CreateForRead(int compId, IEnumerable<HrDataAttribute> attributes, DateRange range, int packetId, bool isGlobal)
            => new HrDataComponentValue(compId, range, 0, attributes) { PacketId = packetId, IsGlobal = isGlobal };

        /// <summary>
        /// An update changes something: it holds attributes or a range.
        /// </summary>
        public bool IsValidForUpdate() => HasAnyAttributes || !(Range?.IsDefault ?? true);

        /// <summary>
        /// An add needs attributes; an empty value is never added.
        /// </summary>
        public bool IsValidForAdd() => HasAnyAttributes;

        public HrDataComponentValue AddOrUpdateAttribute(HrDataId dataId, HrDataValue value)
        {
            var list = attributes.Where(x => x.DataId.AttrId != dataId.AttrId).ToList();
            list.Add(new HrDataAttribute(dataId, value));
            return Copy(list);
        }

        public HrDataComponentValue RemoveAttribute(HrDataId dataId) => Copy(attributes.Where(x => x.DataId.AttrId != dataId.AttrId));

        /// <summary>
        /// A copy holding only the given attribute.
        /// </summary>
        public HrDataComponentValue FilterAttributtes(int attrId) => Copy(attributes.Where(x => x.DataId.AttrId == attrId));

        /// <summary>
        /// A copy holding only the attributes that differ from the other value; the range is
        /// kept when it differs, else it is the empty range.
        /// </summary>
        public HrDataComponentValue Substract(HrDataComponentValue other)
        {
            var range = Equals(Range, other.Range) ? new DateRange() : Range;
            return new HrDataComponentValue(CompId, range, Index, attributes.Where(x => !other.Attributes.Contains(x)))
                { PacketId = PacketId, IsGlobal = IsGlobal };
        }

        private HrDataComponentValue Copy(IEnumerable<HrDataAttribute> list)
            => new HrDataComponentValue(CompId, Range, Index, list) { PacketId = PacketId, IsGlobal = IsGlobal };

        /// <summary>
        /// Returns a copy with the attribute set to the value; this value is left unchanged.
        /// </summary>
        public HrDataComponentValue AddOrUpdateAttribute(int attrDefId, HrValueType valueType, HrDataValue value)
            => AddOrUpdateAttribute(new HrDataId(attrDefId, valueType), value);

        public HrDataValue GetAttrOrNull(int attrId) => attributes.FirstOrDefault(x => x.DataId.AttrId == attrId)?.Value;
    }
}
