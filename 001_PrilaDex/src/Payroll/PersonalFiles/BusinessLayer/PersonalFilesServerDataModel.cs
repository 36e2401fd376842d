/*
 * Builds the summary shown for the personal-files database server, listing the server and database
 * name and, when an error was recorded, the error text.
 */
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces.Models;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    public class PersonalFilesServerDataModel : ServerDataModel
    {
        /// <summary>
        /// Rebuilt on every read, so it reflects the current ServerName, DatabaseName and
        /// ErrorMessage.
        /// </summary>
        public override ISummaryNode Summary => NodeSummaryCreator();

        private ISummaryNode NodeSummaryCreator()
        {
            var summaryNode = new SummaryNode("Dane bazy danych e-Teczki:");

            if (string.IsNullOrEmpty(this.ErrorMessage))
            {
                summaryNode.NodeStrings = new List<SummaryNode.Strings>
                    {
                        new SummaryNode.Strings("Serwer MS SQL:", this.ServerName),
                        new SummaryNode.Strings("Nazwa bazy danych:", this.DatabaseName)
                    };
                return summaryNode;
            }

            // On error, a label row with an empty value precedes a row holding the message with an
            // empty label, so the message sits on its own line.
            summaryNode.NodeStrings = new List<SummaryNode.Strings>
            {
                new SummaryNode.Strings("Serwer MS SQL:", this.ServerName),
                new SummaryNode.Strings("Nazwa bazy danych:", this.DatabaseName),
                new SummaryNode.Strings("Komunikat błędu:", string.Empty),
                new SummaryNode.Strings(string.Empty, this.ErrorMessage)
            };
            return summaryNode;
        }
    }
}
