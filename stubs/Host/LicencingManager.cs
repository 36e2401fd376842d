// Stands in for the shell's licence service (ILicencingManager): it grants nothing, so every
// module is unlicensed.
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace Stubs.Host
{
    public class LicencingManager : ILicencingManager
    {
        public Licence GetModuleLicence(string moduleCode)
        {
            return null;
        }
    }
}
