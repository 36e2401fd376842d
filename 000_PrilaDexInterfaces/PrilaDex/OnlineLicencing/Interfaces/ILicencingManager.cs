using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// The shell's licence service.
    /// </summary>
    public interface ILicencingManager
    {
        /// <summary>
        /// The licence of the module with the given code ("KIP", "HRC" ...), or null when the
        /// module is not licensed.
        /// </summary>
        Licence GetModuleLicence(string moduleCode);
    }
}
