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

        /// <summary>
        /// Returns a copy with the attribute set to the value; this value is left unchanged.
        /// </summary>
        public HrDataComponentValue AddOrUpdateAttribute(int attrDefId, HrValueType valueType, HrDataValue value)
        {
            var list = attributes.Where(x => x.DataId.AttrId != attrDefId).ToList();
            list.Add(new HrDataAttribute(new HrDataId(attrDefId, valueType), value));
            return new HrDataComponentValue(CompId, Range, Index, list);
        }

        public HrDataValue GetAttrOrNull(int attrId) => attributes.FirstOrDefault(x => x.DataId.AttrId == attrId)?.Value;
    }
}
