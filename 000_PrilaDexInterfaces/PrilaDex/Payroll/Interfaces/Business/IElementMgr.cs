namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of HR elements.
    /// </summary>
    public interface IElementMgr
    {
        IElementProperty GetElementPropertyById(int elementId);

        bool hasZestawAccess(long elementId);

        bool IsSpecialElement(int elementId);
    }
}
