/*
 * A List of PIT11_23Declaration that adds no members.
 */
using System.Collections.Generic;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_23DeclarationList : List<PIT11_23Declaration>
    {

    }
}
