/*
 * A downloaded summary report: its id, its zipped bytes and its text content.
 */
using System;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IZusReport
    {
        Int64 Id { get; set; }

        byte[] ZipedContentData { get; set; }

        string ContentData { get; set; }
    }
}
