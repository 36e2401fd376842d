namespace Lorvomex.Common.Defs
{
    public class CIdentifier : IIdentifier
    {
        public CIdentifier(int intId)
        {
            IntId = intId;
        }

        public int IntId { get; }

        /// <summary>
        /// An identifier is empty when it is missing or zero.
        /// </summary>
        public static bool IsNullOrEmpty(IIdentifier identifier)
        {
            return identifier == null || identifier.IntId == 0;
        }
    }
}
