// Stands in for the database's store of the user's custom display elements
// (ICustomDisplayElementRepository): the elements the test or run puts in, kept in memory.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;

namespace Stubs.Host
{
    public class CustomDisplayElementRepository : ICustomDisplayElementRepository
    {
        public List<ICustomElementDisplay> Elements { get; } = new List<ICustomElementDisplay>();

        public List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType)
        {
            return Elements.Where(x => x.ElementType == elementType).ToList();
        }

        public List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType, bool forEdit)
        {
            return ReadElements(elementType);
        }

        /// <summary>
        /// Sets the custom text of the text item with the id.
        /// </summary>
        public void UpdateStringElement(int id, string value)
        {
            foreach (var item in Elements.Where(x => x.Elements != null).SelectMany(x => x.Elements).Where(x => x.Id == id))
            {
                item.CustomText = value;
            }
        }
    }
}
