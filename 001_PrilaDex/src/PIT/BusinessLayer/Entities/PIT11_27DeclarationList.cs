/*
 * Named list type for PIT11_27Declaration objects, adding no members.
 */
using System.Collections.Generic;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_27DeclarationList : List<PIT11_27Declaration>
    {
    }
}
