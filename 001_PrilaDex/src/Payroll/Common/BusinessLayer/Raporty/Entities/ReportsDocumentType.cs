/*
 * Maps a report short name to a document type through the kd.MAPRAP table. The Column attribute
 * binds each property to a column.
 */
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities
{
    [Table("kd.MAPRAP")]
    public class ReportsDocumentType : IReportsDocumentType
    {
        [Column("id")]
        public int ID { get; set; }

        [Column("skrot")]
        public string ReportShortName { get; set; }

        /// <summary>
        /// IsRpx is an int column, not a bool; no conversion is done here.
        /// </summary>
        [Column("isrpx")]
        public int IsRpx { get; set; }

        [Column("eteczka_shortname")]
        public string DocumentTypeShortName { get; set; }

        [Column("eteczka_doctypedef")]
        public int DocTypeDef { get; set; }
    }
}
