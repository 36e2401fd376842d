/*
 * A stored certificate's source text and XML form, along with the EzlaEntityType and
 * EzlaEntityStatus it was saved with.
 */
using PrilaDex.Payroll.eZLA.Interfaces.Enums;
using System;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IEzlaOriginalData
    {
        Int64 Id { get; set; }

        string XmlContent { get; set; }

        string OriginalData { get; set; }

        EzlaEntityType Type { get; set; }

        EzlaEntityStatus Status { get; set; }
    }
}
