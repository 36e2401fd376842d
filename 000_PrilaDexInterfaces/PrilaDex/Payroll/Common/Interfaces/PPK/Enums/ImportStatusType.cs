/*
 * Outcome of one import message, as IImportMessage.Status holds it.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ImportStatusType
    {
        Success,
        Error,
    }
}
