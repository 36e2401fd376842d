/*
 * Carries one event row, bound through StoredProcedureName-tagged properties, and turns it into
 * Polish status text for an added, a removed or a not-removed event. The three text properties
 * follow one pattern: a fixed prefix, then the quoted description and the begin and end dates in
 * yyyy-MM-dd form, but only when HasPermission equals 1. Any other HasPermission value replaces
 * those details with a generic phrase, or with nothing.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;
using System.Linq;
using System.Text;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer
{
    public class EventImportDataFromSQL : IEventImportDataFromSQL
    {
        [StoredProcedureName("IdEmployee")]
        public int IdEmployee { get; set; }

        [StoredProcedureName("EmployeeName")]
        public string EmployeeName { get; set; }

        [StoredProcedureName("EventDescription")]
        public string EventDescription { get; set; }

        [StoredProcedureName("EventGuid")]
        public Guid EventGuid { get; set; }

        [StoredProcedureName("HasPermission")]
        public int HasPermission { get; set; }

        [StoredProcedureName("BeginData")]
        public DateTime BeginData { get; set; }

        [StoredProcedureName("EndData")]
        public DateTime EndData { get; set; }

        /// <summary>
        /// Example: with HasPermission 0 the result is 'Dodano nowe zdarzenia'. With 1 it is
        /// 'Dodano ', then the quoted description, then the two dates joined by ' - '.
        /// </summary>
        public string GetDescription 
        { 
            get 
            { 
                StringBuilder sb = new StringBuilder();
                sb.Append("Dodano ");

                // Only the exact value 1 shows details; 0, 2 or any other value takes the else
                // branch.
                if (HasPermission == 1)
                {
                    sb.Append("'" + EventDescription);
                    sb.Append("' w dniach: ");
                    // The fixed pattern keeps only the calendar date and drops the time of day.
                    sb.Append(BeginData.ToString("yyyy-MM-dd"));
                    sb.Append(" - " + EndData.ToString("yyyy-MM-dd"));
                }
                else
                {
                    sb.Append("nowe zdarzenia");
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Same layout as GetDescription but with the 'Usunięto ' prefix; without permission the
        /// result is 'Usunięto zdarzenie'.
        /// </summary>
        public string GetDescriptionRemoved
        {
            get 
            { 
                StringBuilder sb = new StringBuilder();
                sb.Append("Usunięto ");

                if (HasPermission == 1)
                {
                    sb.Append("'" + EventDescription);
                    sb.Append("' w dniach: ");
                    sb.Append(BeginData.ToString("yyyy-MM-dd"));
                    sb.Append(" - " + EndData.ToString("yyyy-MM-dd"));
                }
                else
                {
                    sb.Append("zdarzenie");
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Always starts with 'Nie usunięto zdarzenia '. There is no else branch, so without
        /// permission the text ends with that trailing space.
        /// </summary>
        public string GetDescriptionNotRemoved
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Nie usunięto ");
                sb.Append("zdarzenia ");

                if (HasPermission == 1)
                {
                    sb.Append("'" + EventDescription);
                    sb.Append("' w dniach: ");
                    sb.Append(BeginData.ToString("yyyy-MM-dd"));
                    sb.Append(" - " + EndData.ToString("yyyy-MM-dd"));
                }

                return sb.ToString();
            }
        }

    }
}
