using System;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// A functionality granted by a licence, up to its ValidTo date.
    /// </summary>
    public class Functionality
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public int UseLimit { get; set; }

        public string UserInfo { get; set; }

        public DateTime ValidTo { get; set; }

        /// <summary>
        /// True when the functionality is enabled and still valid today.
        /// </summary>
        public bool IsAvailable()
        {
            return Enabled && ValidTo >= DateTime.Today;
        }
    }
}
