/*
 * Holds an absence's name and its begin and end dates, all set together by the constructor, and
 * all of them stay settable afterwards.
 */
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels
{
    public class ConflictData
    {
        public virtual DateTime DateBegin { get; set; }
        public virtual DateTime DateEnd { get; set; }
        public virtual string AbsenceName { get; set; }

        public ConflictData(string absenceName, DateTime dateBegin, DateTime dateEnd)
        {
            AbsenceName = absenceName;
            DateBegin = dateBegin;
            DateEnd = dateEnd;
        }
    }
}
