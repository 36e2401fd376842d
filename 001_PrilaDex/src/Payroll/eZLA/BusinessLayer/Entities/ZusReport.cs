/*
 * Holds a ZUS report: an id, a generation time, and content kept either as zipped bytes or as a
 * string.
 */
using PrilaDex.Payroll.eZLA.Interfaces;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.BusinessLayer.Entities
{
    public class ZusReport : IZusReport
    {
        public Int64 Id { get; set; }
        public DateTime GenerationDate { get; set; }
        public byte[] ZipedContentData { get; set; }
        public string ContentData { get; set; }

        public ZusReport()
        {
            Id = 0;
            // The default generation time is the current local time.
            GenerationDate = DateTime.Now;
            ContentData = string.Empty;
        }

        /// <summary>
        /// Sets only the date and the zipped bytes, so ContentData stays null here.
        /// </summary>
        public ZusReport(DateTime generationDate, byte[] zipedContentData)
        {
            GenerationDate = generationDate;
            ZipedContentData = zipedContentData;
        }
    }
}
