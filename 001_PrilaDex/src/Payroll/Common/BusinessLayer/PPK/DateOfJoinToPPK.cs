/*
 * Pairs an ID_KIP key with a PPK join date, which may be null.
 */
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class DateOfJoinToPPK
    {
        public Int32 ID_KIP
        {
            get;
            set;
        }
        public DateTime? DateOfJoin
        {
            get;
            set;
        }
    }
}
