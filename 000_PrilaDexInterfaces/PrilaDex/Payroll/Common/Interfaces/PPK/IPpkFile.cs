/*
 * A stored document: its id, document date and XML content.
 */
using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkFile
    {
        int Id { get; set; }

        DateTime DateOfDocument { get; set; }

        string FileXml { get; set; }
    }
}
