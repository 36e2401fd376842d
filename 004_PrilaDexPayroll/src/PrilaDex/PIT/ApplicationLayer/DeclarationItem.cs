/*
 * Generic holder pairing an employee id with an XML declaration string and its typed object.
 */
namespace PrilaDex.PIT.ApplicationLayer
{
    public class DeclarationItem<T> where T : class, new()
    {
        public int idEmployee;
        public string xmlDeclaration;
        public T pitObject;

        public DeclarationItem()
        {

        }
    }
}
