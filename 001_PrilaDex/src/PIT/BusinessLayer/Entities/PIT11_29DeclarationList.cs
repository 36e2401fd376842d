/*
 * Typed list of PIT11_29Declaration objects that adds nothing to List<T>.
 */
using System.Collections.Generic;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
  public class PIT11_29DeclarationList : List<PIT11_29Declaration>
  {
  }
}
