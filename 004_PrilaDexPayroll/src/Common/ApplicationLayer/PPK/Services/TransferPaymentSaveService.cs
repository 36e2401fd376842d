/*
 * Marks one employee's stored HR rows as sent when the given transfer list holds an entry with the
 * same row id. It loads every value of HR component 16116 across the full date range, writes
 * "wysłano" into attribute 16114 of each matching row, and saves once at the end.
 */
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    public class TransferPaymentSaveService
    {
        private readonly IHRMgr hrMgr;

        public TransferPaymentSaveService(IHRMgr hrMgr)
        {
            this.hrMgr = hrMgr;
        }

        public void SaveTransferPayments(int idKad, TRANSFER[] lISTA_TRANSFEROW)
        {
            // A null or empty transfer list returns without touching hrMgr.
            if (lISTA_TRANSFEROW != null && lISTA_TRANSFEROW.Count() > 0)
            {
                IHRComponent hrComp = null;
                IHRValue hrValue = null;
                // The order matters: values are freed, the employee is selected, and component
                // 16116 is added and loaded before GetComponent reads it.
                hrMgr.FreeValues();
                hrMgr.SetEmpId(idKad);
                hrMgr.AddHRComponent(16116);
                hrMgr.LoadValues(System.DateTime.MinValue, System.DateTime.MaxValue);
                hrMgr.GetComponent(out hrComp, 16116);
                if (hrComp.GetValuesCount() > 0)
                {
                    // Value indices here run from 1 to the count inclusive.
                    for (int i = 1; i <= hrComp.GetValuesCount(); i++)
                    {
                        hrComp.GetValue(out hrValue, i, hrComp.GetAttribIndexById(16114));
                        if (hrValue != null)
                        {
                            // Rows with Id_Row of zero or less are never matched against the
                            // transfers.
                            if (hrValue.Id_Row > 0)
                            {
                                var trans_item = lISTA_TRANSFEROW.FirstOrDefault(x => x.ROW_ID == hrValue.Id_Row);
                                if (trans_item != null)
                                {
                                    hrComp.SetValue("wysłano", i, hrComp.GetAttribIndexById(16114));
                                }
                            }
                        }
                    }
                    // SaveValues runs once after the loop, even when no row matched.
                    hrMgr.SaveValues();
                }
            }
        }
    }
}
