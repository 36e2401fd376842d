using System.Collections.Generic;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// Lista PIT_11, 25, 26
    /// </summary>
    public class PIT11_26DeclarationList : List<PIT11_26Declaration>
    {
    }
}
