/*
 * Links an employee ID_KADRY to IDPPK and PZIF_RACH_PPK strings, with no checks on either.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ParticipantIDPPK
    {
        public Int32 ID_KADRY
        {
            get;
            set;
        }
        public string IDPPK
        {
            get;
            set;
        }
        public string PZIF_RACH_PPK
        {
            get;
            set;
        }
    }
}
