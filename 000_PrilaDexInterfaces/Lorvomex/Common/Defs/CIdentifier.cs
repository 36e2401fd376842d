/*
 * Identifies a stored object by an integer, a guid or both; IntId is fixed at construction while
 * GuidId can change later. IsNullOrEmpty judges only IntId, so a guid-only identifier counts as
 * empty.
 */
using System;

namespace Lorvomex.Common.Defs
{
    public class CIdentifier : IIdentifier
    {
        public CIdentifier()
        {
        }

        public CIdentifier(int intId)
        {
            IntId = intId;
        }

        public CIdentifier(int intId, Guid guidId)
        {
            IntId = intId;
            GuidId = guidId;
        }

        public CIdentifier(Guid guidId)
        {
            GuidId = guidId;
        }

        public int IntId { get; }

        public Guid GuidId { get; set; }

        /// <summary>
        /// An identifier is empty when it is missing or zero.
        /// </summary>
        public static bool IsNullOrEmpty(IIdentifier identifier)
        {
            return identifier == null || identifier.IntId == 0;
        }
    }
}
