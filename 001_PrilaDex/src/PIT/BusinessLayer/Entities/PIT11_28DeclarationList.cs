/*
 * Typed list of PIT11_28Declaration objects, adding nothing to List<T>.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
	using System.Collections.Generic;

	public class PIT11_28DeclarationList : List<PIT11_28Declaration>
	{
	}
}
