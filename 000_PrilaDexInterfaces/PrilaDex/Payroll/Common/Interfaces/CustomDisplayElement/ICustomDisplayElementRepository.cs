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
    }
}
