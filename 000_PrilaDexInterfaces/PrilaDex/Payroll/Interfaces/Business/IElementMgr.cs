namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of HR elements.
    /// </summary>
    public interface IElementMgr
    {
        /// <summary>
        /// Whether the user may see the HR element (component set).
        /// </summary>
        bool hasZestawAccess(long elementId);
    }
}
