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
    }
}
