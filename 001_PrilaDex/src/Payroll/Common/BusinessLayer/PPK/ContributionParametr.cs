using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    /// <summary>
    /// Result of building a contribution package: the package, its stored transfer id and any
    /// messages.
    /// </summary>
    public class ContributionParametr : IContributionParametr
    {
        /// <summary>
        /// Paczka
        /// </summary>
        public object Document
        {
            get;
            set;
        }
        /// <summary>
        /// Id w bazie wysłanej wpłaty
        /// </summary>
        public Int32 ContributionsTransferId
        {
            get;
            set;
        }
        /// <summary>
        /// Lista wiadomości wynikająca z pobrania skladki
        /// </summary>
        public List<IExportMessage> Messages
        {
            get;
            set;
        }
        /// <summary>
        /// Ewentualny komunikat ogólny
        /// </summary>
        public string GeneralMessage
        {
            get;
            set;
        }
    }
}
