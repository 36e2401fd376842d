/*
 * An interface without members; implementing it adds no required properties or methods.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Models
{
    public interface IPaymentBaseData
    {
    }
}
