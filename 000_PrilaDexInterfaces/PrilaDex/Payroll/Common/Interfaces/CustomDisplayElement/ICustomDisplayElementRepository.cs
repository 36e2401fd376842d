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

        List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType, bool all);

        /// <summary>
        /// Stores the elements of the type for the current user.
        /// </summary>
        void SaveElements(List<ICustomElementDisplay> elements, CustomElementTypeEnum elementType);

        /// <summary>
        /// Stores the elements of the type for the given user.
        /// </summary>
        void SaveElements(List<ICustomElementDisplay> elements, CustomElementTypeEnum elementType, int userId);
    }
}
