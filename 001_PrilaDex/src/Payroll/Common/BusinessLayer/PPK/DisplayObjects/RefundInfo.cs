/*
 * Holds ID_KADRY, Imie, Nazwisko, PESEL and DATA_WYPLATY for display. PaymentAfter60 and
 * TransferPayment inherit these fields, and TransferPayment adds its own.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects
{
    public class RefundInfo : IRefundInfo
    {
        public int ID_KADRY { get; set; }

        public string Imie { get; set; }

        public string Nazwisko { get; set; }

        public string PESEL { get; set; }

        public DateTime DATA_WYPLATY { get; set; }
    }
}
