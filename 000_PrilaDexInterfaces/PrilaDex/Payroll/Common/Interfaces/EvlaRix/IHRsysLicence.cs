/*
 * An HR service licence: an alias plus a get-only functionalities array.
 */
namespace PrilaDex.Payroll.Common.Interfaces.EvlaRix
{
    public interface IHRsysLicence
    {
        string Alias { get; set; }

        IHRsysLicenceFunctionalities[] Functionalities { get; }
    }
}
