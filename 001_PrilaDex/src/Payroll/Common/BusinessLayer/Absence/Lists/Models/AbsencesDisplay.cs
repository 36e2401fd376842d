/*
 * Row model for an absence list that extends EmplData with absence fields and a CustomElement list
 * of extra column values. The employee constructor copies identity fields and sizes the custom
 * list. The copy constructor copies every field of another row, IdInst included, but shares its
 * custom list.
 */
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.Interfaces.Absence.Lists;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.BusinessLayer.Absence.Lists.Models
    {
    public class AbsencesDisplay : EmplData, IAbsencesDisplay, ICustomColumnValue
        {
        public AbsencesDisplay(IEmplData employee, int countCustomElement)
            {
            // new string[n] gives n null entries wrapped in a List<object>, so CustomElement[i]
            // can be assigned directly without Add. A count of 3 gives [null, null, null], 0 gives
            // an empty list, and a negative count throws OverflowException.
            this.CustomElement = new List<object>(new string[countCustomElement]);
            // Only identity fields come from the employee; IdInst and every absence field keep
            // their defaults, for example DateTime.MinValue for BeginDate and 0 for Days.
            this.DisplayName = employee.DisplayName;
            this.id = employee.id;
            this.Flags = employee.Flags;
            this.Name1 = employee.Name1;
            this.Name2 = employee.Name2;
            this.Pesel = employee.Pesel;
            this.Surname = employee.Surname;
            this.IdentityDocumentType = employee.IdentityDocumentType;
            this.IdentityDocumentNumber = employee.IdentityDocumentNumber;
            this.Status = employee.Status;

            }
        public AbsencesDisplay(AbsencesDisplay absencesDisplay)
            {
            // The list reference is shared, not copied, so writing a custom column value on either
            // row changes it on the other.
            this.CustomElement = absencesDisplay.CustomElement;
            this.IdInst = absencesDisplay.IdInst;
            this.DisplayName = absencesDisplay.DisplayName;
            this.id = absencesDisplay.id;
            this.Flags = absencesDisplay.Flags;
            this.Name1 = absencesDisplay.Name1;
            this.Name2 = absencesDisplay.Name2;
            this.Pesel = absencesDisplay.Pesel;
            this.Surname = absencesDisplay.Surname;
            this.IdentityDocumentType = absencesDisplay.IdentityDocumentType;
            this.IdentityDocumentNumber = absencesDisplay.IdentityDocumentNumber;
            this.Status = absencesDisplay.Status;

            this.BeginDate = absencesDisplay.BeginDate;
            this.BeginInstDate = absencesDisplay.BeginInstDate;
            this.EndDate = absencesDisplay.EndDate;
            this.EndInstDate = absencesDisplay.EndInstDate;
            this.EventName = absencesDisplay.EventName;
            this.BillingMonth = absencesDisplay.BillingMonth;
            this.EventNameDetailed = absencesDisplay.EventNameDetailed;
            this.Percent = absencesDisplay.Percent;
            this.Days = absencesDisplay.Days;
            this.WorkDays = absencesDisplay.WorkDays;
            this.WorkHours = absencesDisplay.WorkHours;
            this.Amount = absencesDisplay.Amount;
            this.RSA = absencesDisplay.RSA;
            this.RSADescription = absencesDisplay.RSADescription;
            this.MedicalCertificateNumber = absencesDisplay.MedicalCertificateNumber;
            this.EventStatus = absencesDisplay.EventStatus;
            this.AddedBy = absencesDisplay.AddedBy;
            this.ModifiedBy = absencesDisplay.ModifiedBy;
            this.SetToClosedPerdiod = absencesDisplay.SetToClosedPerdiod;
            }

        /// <summary>
        /// IdInst is set only by the copy constructor or by direct assignment; the employee
        /// constructor leaves it at 0.
        /// </summary>
        public long IdInst { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime? BeginInstDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime? EndInstDate { get; set; }
        public string BillingMonth { get; set; }
        public string EventName { get; set; }
        public string EventNameDetailed { get; set; }
        public string Percent { get; set; }
        public int Days { get; set; }
        public double WorkDays { get; set; }
        public double WorkHours { get; set; }
        public double? Amount { get; set; }
        public string RSA { get; set; }
        public string RSADescription { get; set; }
        public string MedicalCertificateNumber { get; set; }
        public string EventStatus { get; set; }
        public string AddedBy { get; set; }
        public string ModifiedBy { get; set; }
        public bool SetToClosedPerdiod { get; set; }

        /// <summary>
        /// Values sit by position, and the first constructor fixes the count when it builds the
        /// list. The setter can still swap in a list of any size.
        /// </summary>
        public List<object> CustomElement { get; set; }
        }
    }
