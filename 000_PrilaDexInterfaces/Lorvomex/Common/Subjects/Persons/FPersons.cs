using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Persons
{
    /// <summary>
    /// The persons of the common library, by the id of their user.
    /// </summary>
    public static class FPersons
    {
        public static Dictionary<int, IPerson> ByUserId { get; } = new Dictionary<int, IPerson>();

        /// <summary>
        /// Gives the person of the user; null when there is none.
        /// </summary>
        public static IResult GetPersonByUserId(IIdentifier userId, out IPerson person)
        {
            person = null;
            if (userId != null)
            {
                ByUserId.TryGetValue(userId.IntId, out person);
            }

            return new CResult("FPersons.GetPersonByUserId");
        }
    }
}
