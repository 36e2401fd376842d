/*
 * A plain List of PIT11_25Declaration with no members of its own.
 */
using System.Collections.Generic;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_25DeclarationList : List<PIT11_25Declaration>
    {
    }
}
