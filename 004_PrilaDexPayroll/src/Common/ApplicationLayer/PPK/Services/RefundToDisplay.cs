/*
 * Turns stored PPK records received for employees into display objects of four kinds: payments
 * after 60, refunds, refunds from correction and transfer payments. Each method asks the
 * repository for records of one ReceivedDataType, looks up the employee by id, deserializes the
 * record's DataXml into the matching XML class and copies selected fields onto the result. A
 * record is dropped when the lookup does not give exactly one non-null employee or when its XML
 * fails to deserialize, and deserialization errors are traced. Transfer payments also look up the
 * paying institution's name from its NIP in a set of structure-tree elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Defs.Tracing;
using Xml = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// The methods share no state beyond the two injected dependencies and can be called in any
    /// order.
    /// </summary>
    public class RefundToDisplay: IRefundToDisplay
    {
        private IPpkRecivedDataRepository ppkRecivedDataRepository;
        private readonly IEmployeeMgr employeeMgr;

        public RefundToDisplay(IPpkRecivedDataRepository ppkRecivedDataRepository, IEmployeeMgr employeeMgr)
        {
            this.ppkRecivedDataRepository = ppkRecivedDataRepository;
            this.employeeMgr = employeeMgr;
        }

        /// <summary>
        /// Always returns a list, possibly empty; a null or empty repository result gives an empty
        /// list.
        /// </summary>
        public List<IRefundInfo> GetPaymentAfter60()
        {
            var res = new List<IRefundInfo>();
            var lstData = ppkRecivedDataRepository.RecivedData(ReceivedDataType.ReadPaymentAfter60);
            if (lstData?.Count > 0)
            {
                foreach (var l in lstData)
                {
                    // Employees are fetched one id per call, so N records cause N lookups.
                    var listaEmplP = employeeMgr.GetEmployess(new List<int> { l.EmployeeId });
                    // Zero or several employees for one id means the record is skipped without a
                    // trace.
                    if (listaEmplP.Count == 1)
                    {
                        var emp = listaEmplP[0];
                        if (emp != null)
                        {
                            // Employee fields are filled before the XML is parsed; if parsing
                            // fails the object is discarded.
                            var refInfo = new PaymentAfter60()
                            {
                                ID_KADRY = l.EmployeeId,
                                Imie = emp.Name1,
                                Nazwisko = emp.Surname,
                                PESEL = emp.Pesel
                            };
                            Xml.WYPLATA_SRODKOW dt = null;
                            try
                            {

                                // A new XmlSerializer is created for each record.
                                XmlSerializer serializer = new XmlSerializer(typeof(Xml.WYPLATA_SRODKOW));
                                using (StringReader stringReader = new StringReader(l.DataXml))
                                {
                                    dt = (Xml.WYPLATA_SRODKOW)serializer.Deserialize(stringReader);
                                }
                            }
                            catch (Exception e)
                            {
                                // Each of the four methods traces under the tag "GetRefund", so
                                // the tag alone does not show which method failed.
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.Message);
                            }
                            // dt stays null after a failed parse, so the output may hold fewer
                            // entries than the repository returned.
                            if (dt != null)
                            {
                                refInfo.DATA_WYPLATY = dt.DATA_WYPLATY;

                                res.Add(refInfo);
                            }
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Follows the same steps as GetPaymentAfter60 but parses ZWROT and copies only
        /// DATA_WYPLATY.
        /// </summary>
        public List<IRefundInfo> GetRefund()
        {
            var res = new List<IRefundInfo>();
            var lstData = ppkRecivedDataRepository.RecivedData(ReceivedDataType.ReadRefund);
            if (lstData?.Count > 0)
            {
                foreach (var l in lstData)
                {
                    var listaEmplP = employeeMgr.GetEmployess(new List<int> { l.EmployeeId });
                    if (listaEmplP.Count == 1)
                    {
                        var emp = listaEmplP[0];
                        if (emp != null)
                        {
                            var refInfo = new RefundInfo()
                            {
                                ID_KADRY = l.EmployeeId,
                                Imie = emp.Name1,
                                Nazwisko = emp.Surname,
                                PESEL = emp.Pesel
                            };
                            Xml.ZWROT dt = null;
                            try
                            {

                                XmlSerializer serializer = new XmlSerializer(typeof(Xml.ZWROT));
                                using (StringReader stringReader = new StringReader(l.DataXml))
                                {
                                    dt = (Xml.ZWROT)serializer.Deserialize(stringReader);
                                }
                            }
                            catch (Exception e)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.Message);
                            }
                            if (dt != null)
                            {
                                refInfo.DATA_WYPLATY = dt.DATA_WYPLATY;
                                
                                res.Add(refInfo);
                            }
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Follows the same steps, parses ZWROT_SRODKOW and, besides DATA_WYPLATY, copies the
        /// period and four amount fields.
        /// </summary>
        public List<IRefundFromCorrectionInfo> GetRefundFromCorrection()
        {
            var res = new List<IRefundFromCorrectionInfo>();
            var lstData = ppkRecivedDataRepository.RecivedData(ReceivedDataType.ReadRefundFromCorrection);
            if (lstData?.Count > 0)
            {
                foreach (var l in lstData)
                {
                    var listaEmplP = employeeMgr.GetEmployess(new List<int> { l.EmployeeId });
                    if (listaEmplP.Count == 1)
                    {
                        var emp = listaEmplP[0];
                        if (emp != null)
                        {
                            var refInfo = new RefundFromCorrectionInfo()
                            {
                                ID_KADRY = l.EmployeeId,
                                Imie = emp.Name1,
                                Nazwisko = emp.Surname,
                                PESEL = emp.Pesel
                            };
                            Xml.ZWROT_SRODKOW dt = null;
                            try
                            {

                                XmlSerializer serializer = new XmlSerializer(typeof(Xml.ZWROT_SRODKOW));
                                using (StringReader stringReader = new StringReader(l.DataXml))
                                {
                                    dt = (Xml.ZWROT_SRODKOW)serializer.Deserialize(stringReader);
                                }
                            }
                            catch (Exception e)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.Message);
                            }
                            if (dt != null)
                            {
                                refInfo.DATA_WYPLATY = dt.DATA_WYPLATY;
                                refInfo.SKL_ZA_OKRES = dt.SKL_ZA_OKRES;
                                // Each XML amount goes to one property exactly as listed here,
                                // with no conversion or null check.
                                refInfo.WplataPodstPracownika = dt.UCZ_WAR_POD;
                                refInfo.WplataDodatkowaPracownika = dt.UCZ_WAR_DOD;
                                refInfo.WplataPodstPracodawcy = dt.FIR_WAR_POD;
                                refInfo.WplataDodatkowaPracodawcy = dt.FIR_WAR_DOD;

                                res.Add(refInfo);
                            }
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// The NIP-to-name map is built once per call, before the record loop, and only when at
        /// least one record exists.
        /// </summary>
        public List<ITransferPayment> GetTransferPayments()
        {
            var res = new List<ITransferPayment>();
            var lstData = ppkRecivedDataRepository.RecivedData(ReceivedDataType.ReadTransferPayment);
            if (lstData?.Count > 0)
            {
                Lorvomex.Common.Defs.DREnumerable<Lorvomex.Common.StructTree.Struct.CElement> itemiStruct;
                // The fixed Guid selects which element collection GetElements writes into
                // itemiStruct.
                Guid gd = Guid.Parse("6B526DB8-CD63-4B07-83D6-EBFA487AFFCD");
                Lorvomex.Common.StructTree.Struct.FElements.GetElements(new Lorvomex.Common.Defs.CIdentifier(gd), out itemiStruct);
                var nipNameDict= new Dictionary<string, string>();
                foreach (var e in itemiStruct)
                {
                    // Inactive elements are left out, so their NIP values never supply a name.
                    if (e.Active)
                    {
                        // The attribute name is matched ignoring case, so "nip" and "Nip" both
                        // count.
                        var nipAttribute = e.ExtendedAttributes?.FirstOrDefault(x => x.Name.Equals("NIP",StringComparison.InvariantCultureIgnoreCase));
                        if (nipAttribute != null)
                        {
                           
                                // When two active elements share an NIP value, the first one
                                // read keeps its name in the map.
                                var nipKey = nipAttribute.Value.ToString();
                                if (!nipNameDict.ContainsKey(nipKey))
                                {
                                    nipNameDict.Add(nipKey, e.Title);
                                }
                        }
                    }
                }
                foreach (var l in lstData)
                {
                    var listaEmplP = employeeMgr.GetEmployess(new List<int> { l.EmployeeId });
                    if (listaEmplP.Count == 1)
                    {
                        var emp = listaEmplP[0];
                        if (emp != null)
                        {
                            var refInfo = new TransferPayment()
                            {
                                ID_KADRY = l.EmployeeId,
                                Imie = emp.Name1,
                                Nazwisko = emp.Surname,
                                PESEL = emp.Pesel
                            };
                            Xml.WYPLATA_TRANSFEROWA dt = null;
                            try
                            {

                                XmlSerializer serializer = new XmlSerializer(typeof(Xml.WYPLATA_TRANSFEROWA));
                                using (StringReader stringReader = new StringReader(l.DataXml))
                                {
                                    dt = (Xml.WYPLATA_TRANSFEROWA)serializer.Deserialize(stringReader);
                                }
                            }
                            catch (Exception e)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetRefund", e.Message);
                            }
                            if (dt != null)
                            {
                                refInfo.DATA_WYPLATY = dt.DATA_WYPLATY;
                                // The NIP is copied even when no matching name is found, leaving
                                // NazwaInstytucji unset.
                                refInfo.NIPInstytucja = dt.PZIF_WYPLACAJACA_NIP;
                                // The lookup is an exact string match against the attribute's
                                // ToString value, so any difference in spacing or separators
                                // leaves the name empty.
                                if (nipNameDict.ContainsKey(dt.PZIF_WYPLACAJACA_NIP))
                                {
                                    refInfo.NazwaInstytucji = nipNameDict[dt.PZIF_WYPLACAJACA_NIP];
                                }
                                res.Add(refInfo);
                            }
                        }
                    }
                }
            }
            return res;
        }
    }
}
