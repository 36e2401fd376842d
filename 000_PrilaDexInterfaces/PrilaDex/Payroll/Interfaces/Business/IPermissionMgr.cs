namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of the user's rights.
    /// </summary>
    public interface IPermissionMgr
    {
        /// <summary>
        /// Whether the user holds the right given by its bit.
        /// </summary>
        bool hasLaw(long law);
    }
}
