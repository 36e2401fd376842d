/*
 * Builds a container the way the eZLA tests need it: the host registrations, a company with a
 * fixed NIP and PESEL, a fixed result for the definition-name procedure, and then an initialized
 * payroll module. With no ids passed, the result names 2900, 2839, 2902 and 2905. Passing ids
 * replaces that whole list, which lets a test drop or swap a definition.
 */
using System.Linq;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.PIT.ApplicationLayer;
using Stubs.Host;

namespace PrilaDex.Tests.eZLA
{
    /// <summary>
    /// The payroll start on the host stand-ins, with a company and the four absence definitions.
    /// </summary>
    internal static class EzlaTestStart
    {
        public static IUnityContainer Start(params int[] definitionIds)
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            ((CompanyDataService)container.Resolve<ICompanyDataService>()).CompanyData = new CompanyData { Nip = "123-456-32-18", Pesel = "70010112345" };
            ((StoredProcedureManager)container.Resolve<IStoredProcedureManager>()).Register("[KD].[kd_EZLA_GetDefEventNameForIDs]",
                (definitionIds.Length > 0 ? definitionIds : new[] { 2900, 2839, 2902, 2905 })
                    .Select(id => (object)new SqlResultIntString { Id = id, Value = "Zdarzenie " + id }).ToArray());
            new PayrollModule(container).Initialize();
            return container;
        }
    }
}
