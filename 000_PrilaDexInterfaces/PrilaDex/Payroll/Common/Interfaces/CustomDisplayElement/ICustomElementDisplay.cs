/*
 * One custom display element stored for a user and a kind of list, with the descriptions of what
 * it shows and its header.
 */
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    public interface ICustomElementDisplay
    {
        bool CanDisplay { get; set; }

        /// <summary>
        /// Each entry points back to this element through its CustomElementId.
        /// </summary>
        List<IElementDescription> Elements { get; set; }

        string ElementName { get; set; }

        CustomElementTypeEnum ElementType { get; set; }

        Guid? GuidId { get; set; }

        string HeaderName { get; set; }

        int Id { get; set; }

        int IdElementDictionary { get; set; }

        int UserId { get; set; }
    }
}
