/*
 * One employee's PPK declaration: id, declaration status, four contribution percentages and a
 * change date. The percentages and the date are kept as strings, and nothing here parses or checks
 * them.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ParticipantDeclarationPPK : IParticipantDeclarationPPK
    {
        public Int32 ID_KADRY
        {
            get;
            set;
        }
        public DeclarationType StatusPPK
        {
            get;
            set;
        }
        /// <summary>
        /// Percentages here are text, unlike the double-typed percentages of the contribution
        /// summaries, so a caller must convert them before doing arithmetic.
        /// </summary>
        public string Proc_WPL_Podst_Prac
        {
            get;
            set;
        }
        public string Proc_WPL_Podst_Firma
        {
            get;
            set;
        }
        public string Proc_WPL_Dod_Prac
        {
            get;
            set;
        }
        public string Proc_WPL_Dod_Firma
        {
            get;
            set;
        }
        public string DataZmiany
        {
            get;
            set;
        }
    }
}
