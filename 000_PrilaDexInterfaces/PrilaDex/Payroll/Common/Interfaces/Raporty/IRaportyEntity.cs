namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    public interface IRaportyEntity
    {
        string Name { get; set; }

        /// <summary>
        /// The name of the report's layout (.repx) in the layout folder.
        /// </summary>
        string Shortcut { get; set; }
    }
}
