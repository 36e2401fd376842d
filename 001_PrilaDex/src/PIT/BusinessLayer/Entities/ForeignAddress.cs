/*
 * Inherits PolishAddress unchanged and declares no members of its own.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class ForeignAddress : PolishAddress
    {

    }
}
