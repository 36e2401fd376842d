using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkFile
    {
        DateTime DateOfDocument { get; set; }

        string FileXml { get; set; }
    }
}
