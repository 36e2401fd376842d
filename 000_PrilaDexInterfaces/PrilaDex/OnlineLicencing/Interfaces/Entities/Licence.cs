using System.Collections.Generic;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// A module licence and the functionalities it grants.
    /// </summary>
    public class Licence : ILicence
    {
        public string Kind { get; set; }

        public string LicenceName { get; set; }

        public string LicenceNumber { get; set; }

        public string Module { get; set; }

        public bool MultiCompany { get; set; }

        public string VersionMin { get; set; }

        public string VersionMax { get; set; }

        /// <summary>
        /// Days the licence stays valid from today.
        /// </summary>
        public int ValidPeriod { get; set; }

        public List<Functionality> Functionalities { get; set; } = new List<Functionality>();
    }
}
