namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
    /// <summary>
    /// One optional data item of the export: whether the user sends it, and whether the exchange
    /// mode lets it be chosen.
    /// </summary>
    public interface IOptionalDataItem
    {
        string GroupName { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        bool Selected { get; set; }

        bool Enabled { get; set; }

        OptionalDataItemsEnum EnumType { get; set; }

        IOptionalDataItem Clone();
    }
}
