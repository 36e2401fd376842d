using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;

namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    /// <summary>
    /// The user's custom columns stored for each kind of list.
    /// </summary>
    public interface ICustomDisplayElementRepository
    {
        List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType);

        /// <summary>
        /// The elements of the kind, read for their editor (forEdit) or for display.
        /// </summary>
        List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType, bool forEdit);

        /// <summary>
        /// Changes the text of the text element with the id.
        /// </summary>
        void UpdateStringElement(int id, string value);
    }
}
