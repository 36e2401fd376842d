/*
 * Downloads collective e-ZLA reports from PUE through ZusApiClient, stores them, unpacks their
 * password-protected ZIP content and turns the certificate documents inside into import records.
 * GetEzlaDataToImport drives the flow. GetReportsFromAPI fetches and saves the reports dated after
 * settings.LastSynchronize, moved to 30 days back when it is missing, in the future or too old. A
 * loop then calls ZusReportsToExtractList and asks the user for passwords until no unskipped
 * report lacks content, or the user cancels. Finally each report is normalised and deserialized by
 * DeserializeRaportEzla, checked against the company NIP and re-serialized per document for
 * IEzlaService.SetEzlaDataToImport. The dash-free company NIP built in the constructor is shared
 * by the API client and that check.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.DialogService;
using PrilaDex.Common.DialogService.Bindings;
using PrilaDex.Common.Tools.ProgressConteiner;
using PrilaDex.Companies.BusinessLayer;
using PrilaDex.Company.BusinessLayer;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Internal.Tools;
using PrilaDex.Payroll.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.ApplicationLayer.ViewModel;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.BusinessLayer.EzlaAnomalies;
using PrilaDex.Payroll.BusinessLayer.Statuses;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.BusinessLayer;
using PrilaDex.Payroll.eZLA.BusinessLayer.Entities;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces.Analysis;
using PrilaDex.Payroll.Interfaces.DAL;
using PrilaDex.Payroll.Interfaces.Definitions;
using PrilaDex.Payroll.Interfaces.Finance;
using PrilaDex.Payroll.Interfaces.Personnel;
using PrilaDex.Payroll.Interfaces.PlacesOfEmployment;
using PrilaDex.Payroll.Interfaces.Processing;
using PrilaDex.Payroll.Managment.Interfaces.Services;
using PrilaDex.Payroll.Managment.Windows.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Threading;
using Lorvomex.Common.Dictionaries;
using Lorvomex.Common.Dictionaries.Containers;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class ZusReportService : IZusReportService
    {
        protected IZusReportsRepository zusReportsRepository;
        protected ZusApiClient zusApiClient;
        protected IEzlaService ezlaService;
        protected IMessageBoxService messageBoxService;
        protected IEzlaSettings settings;
        protected IApplicationInfo applicationInfo;
        protected IEzlaUIService ezlaUIService;
        protected string companyNip;

        public ZusReportService(
            IZusReportsRepository zusReportsRepository,
            IEzlaSettings settings,
            ICompanyDataService companyDataService,
            IEzlaService ezlaService,
            IMessageBoxService messageBoxService,
            IApplicationInfo applicationInfo,
            IEzlaUIService ezlaUIService)
        {
            this.zusReportsRepository = zusReportsRepository;
            this.ezlaService = ezlaService;
            this.messageBoxService = messageBoxService;
            this.settings = settings;
            this.applicationInfo = applicationInfo;
            this.ezlaUIService = ezlaUIService;

            CompanyData companyData = companyDataService?.GetCompanyData();
            // Dashes are removed so the NIP matches the form used for the API client and the
            // report comparison, e.g. "12-34" becomes "1234".
            companyNip = companyData.Nip.Replace("-", "");

            zusApiClient = new ZusApiClient(settings, companyNip);
        }

        public List<IZusReport> GetReportsFromAPI(DateTime? dateFrom = null)
        {
            List<eZLA.ApplicationLayer.EzlaApiClient.Raport> zusReproses = null;
            List<IZusReport> retval = new List<IZusReport>();
            bool cannotGetLastSync = false;
            bool cannotGetFromLastMonth = false;
            // A start date 45 days back gives TotalDays 45, which is 30 or more, so the range is
            // reset. A future date gives a negative TotalDays and is treated like a missing last
            // synchronisation.
            if (dateFrom != null)
            {
                TimeSpan ts = DateTime.Now.Subtract((DateTime)dateFrom);
                cannotGetFromLastMonth = ts.TotalDays >= 30;
                cannotGetLastSync = ts.TotalDays < 0;
            }
            else
            {
                cannotGetLastSync = true;
                cannotGetFromLastMonth = true;
            }
            if (cannotGetLastSync || cannotGetFromLastMonth)
            {
                StringBuilder informationMessage = new StringBuilder();
                // The last-download date is quoted only for a date that is too old; a null or
                // future date gets the first-download text instead, because both flags are set in
                // that case.
                if (cannotGetFromLastMonth && !cannotGetLastSync)
                {
                    informationMessage.Append("Ostatnie pobranie raportów zbiorczych z e-ZLA zostało wykonane " + ((DateTime?)dateFrom)?.ToString("dd-MM-yyyy") + ".");
                    informationMessage.AppendLine();
                }
                else if (cannotGetLastSync)
                {
                    informationMessage.AppendLine("Za chwilę program wykona pierwsze pobranie raportów zbiorczych z e-ZLA.");
                }
                informationMessage.AppendLine("Z PUE możesz pobrać raporty do 30 dni wstecz. Jeśli chcesz pobrać raporty z wcześniejszą datą, możesz to zrobić bezpośrednio z PUE.");
                informationMessage.AppendLine("Zapisz plik w formacie CVS, a następnie zaimportuj do programu używając opcji „Wczytaj z pliku”.");
                ShowMessage(informationMessage.ToString(), MessageIcon.Information);
                // The start becomes 23:59:59 on the day 30 days before today, the furthest back
                // the message says PUE allows.
                DateTime mDate = DateTime.Now.AddDays(-30);
                dateFrom = new DateTime(mDate.Year, mDate.Month, mDate.Day, 23, 59, 59);
            }

            try
            {
                // A failure is reported and answered with null, which GetEzlaDataToImport treats
                // differently from an empty list.
                zusReproses = zusApiClient?.GetReportsFromAPI(dateFrom);
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrWhiteSpace(ex.Message))
                {
                    ShowMessage("Wystąpił problem z pobraniem raportów bezpośrednio z PUE.\nMożliwa przyczyna:\n" + ex.Message.ToString(), MessageIcon.Error);
                }
                else
                {
                    ShowMessage("Wystąpił problem z pobraniem raportów bezpośrednio z PUE.", MessageIcon.Error);
                }
                return null;
            }

            if (zusReproses?.Count > 0)
            {
                foreach (var raport in zusReproses)
                {
                    // Reports without content are skipped. Only those the repository accepts
                    // (SaveZusReport true) are returned, so unsaved ones never reach the password
                    // step.
                    if (raport.zawartosc != null)
                    {
                        IZusReport zusReport = new ZusReport(raport.dataWygenerowania, raport.zawartosc);
                        if (zusReportsRepository.SaveZusReport(zusReport))
                        {
                            retval.Add(zusReport);
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Tries to unpack each unskipped report that has zipped bytes, using its current Password
        /// and the names in settings.PueReportFileNames. Any failure, a wrong password included,
        /// leaves ContentData empty, so the caller's loop picks the report up again.
        /// </summary>
        private void ZusReportsToExtractList(List<IZusReportPassword> reports)
        {
            foreach (var raport in reports)
            {
                if (raport.SkipProcessing == false)
                {
                    if (raport.ZusReport?.ZipedContentData != null)
                    {
                        using (var mStream = new MemoryStream(raport.ZusReport.ZipedContentData))
                        {
                            IList<ZipItemContent> unzipedData = null;
                            var unzipPass = raport.Password;
                            try
                            {
                                unzipedData = ZipClass.ExtractZipFile(mStream, unzipPass, settings?.PueReportFileNames, false);
                            }
                            catch (WrongZipPasswordException)
                            {
                                continue;
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            if (unzipedData != null && unzipedData.Count > 0)
                            {
                                // Only the first extracted entry is read; it is decoded as text,
                                // stored in ContentData and saved back to the repository.
                                using (var unzipDataReader = new StreamReader(unzipedData[0].Content))
                                {
                                    var stringContent = unzipDataReader.ReadToEnd();
                                    raport.ZusReport.ContentData = stringContent;
                                    zusReportsRepository.SaveZusReport(raport.ZusReport);

                                }
                            }
                        }
                    }
                }
            }
        }

        public List<IEzlaDataToImport> GetEzlaDataToImport()
        {
            // A download error (null) is passed on as null without any further message.
            List<IZusReport> zusReports = GetReportsFromAPI(settings.LastSynchronize);
            if (zusReports == null)
            {
                return null;
            }

            // With nothing new to import, the last-sync date is still moved to now before null is
            // returned.
            if (zusReports?.Count == 0)
            {
                StringBuilder informationMessage = new StringBuilder();
                informationMessage.AppendLine("Brak raportów zbiorczych z e-ZLA do pobrania z PUE.");
                DateTime? lSync = settings.LastSynchronize;
                if (lSync != null)
                {
                    TimeSpan ts = DateTime.Now.Subtract((DateTime)lSync);
                    // The previous import date is mentioned only when it is less than 30 days old.
                    if (ts.TotalDays < 30)
                    {
                        informationMessage.Append("Ostani import został wykonany " + ((DateTime?)lSync)?.ToString("dd-MM-yyyy") + ".");
                        informationMessage.AppendLine();
                    }
                }
                ShowMessage(informationMessage.ToString(), MessageIcon.Information);
                settings.LastSynchronize = DateTime.Now;
                return null;
            }

            List<IEzlaDataToImport> retval = new List<IEzlaDataToImport>();

            List<IZusReportPassword> listPasswordReport = new List<IZusReportPassword>();

            foreach (var item in zusReports)
            {
                // Every report starts with the stored ZIP password and with SkipProcessing off.
                listPasswordReport.Add(new ZusReportPassword(item, settings.PasswordZip, false));
            }

            bool mustShowWrongNIPInfo = false;
            // The first flag keeps the password loop running. The second makes sure stored
            // passwords are cleared only once, before the first prompt.
            bool hasroblApplyPassToAll = true;
            bool hasNotEmptyPssToAll = true;

            while (hasroblApplyPassToAll)
            {
                // Each pass retries only reports still without content and not skipped, so reports
                // unpacked in an earlier pass are not touched again.
                var zrptp = listPasswordReport.Where(x => string.IsNullOrEmpty(x.ZusReport?.ContentData) && x.SkipProcessing == false).ToList();
                ZusReportsToExtractList(zrptp);

                var zrpNeedPass = zrptp.Where(x => string.IsNullOrEmpty(x.ZusReport.ContentData) && x.SkipProcessing == false).ToList();
                if (zrpNeedPass?.Count == 0)
                {
                    hasroblApplyPassToAll = false;
                    continue;
                }
                if (hasNotEmptyPssToAll)
                {
                    // The Select changes the report objects themselves, so the stored password
                    // that just failed is not shown back in the first dialog.
                    zrpNeedPass = zrpNeedPass.Select(c => { c.Password = string.Empty; return c; }).ToList();
                    hasNotEmptyPssToAll = false;
                }
                // The loop retries with whatever Password and SkipProcessing values the dialog
                // leaves on the items. A false or null result removes all downloaded reports from
                // the repository and aborts with null.
                bool? dlgRes = ezlaUIService.ShowEzlaPasswordDialog(zrpNeedPass);
                if ((dlgRes != null && dlgRes.Value == false) || dlgRes == null)
                {
                    zusReportsRepository.RemoveZusReports(zusReports);
                    return null;
                }
            }

            foreach (var raport in zusReports)
            {
                // Reports left without content, for example skipped ones, add nothing to the
                // result.
                if (!string.IsNullOrEmpty(raport.ContentData))
                {
                    if (DeserializeRaportEzla(raport.ContentData) is RaportEzla deserializeRaportEzla)
                    {
                        // A report whose payer NIP differs from the company NIP is dropped. The
                        // flag limits the error message to one per run.
                        if (!deserializeRaportEzla.DaneRaportu.Platnik.Nip.Equals(companyNip))
                        {
                            if (mustShowWrongNIPInfo == false)
                            {
                                ShowMessage("Pobrano z PUE raport z niezgodnym numerem NIP. Dane raportu zostaną pominięte.", MessageIcon.Error);
                                mustShowWrongNIPInfo = true;
                            }
                        }
                        else
                        {
                            var importXml = new List<string>();
                            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                            // Mapping an empty prefix to an empty namespace keeps XmlSerializer
                            // from adding its default xsi and xsd namespace declarations to each
                            // document.
                            ns.Add("", "");
                            XmlSerializer xsSubmit = new XmlSerializer(typeof(eZLA.BusinessLayer.DokumentyEzla));

                            foreach (eZLA.BusinessLayer.DokumentyEzla doc in deserializeRaportEzla.DokumentyEzla)
                            {
                                try
                                {
                                    using (StringWriter sww = new StringWriter())
                                    {
                                        // A document that fails to serialize is silently left out
                                        // of importXml.
                                        xsSubmit.Serialize(sww, doc, ns);
                                        sww.Flush();
                                        importXml.Add(sww.ToString());
                                    }
                                }
                                catch { }
                            }

                            // The service appends the parsed records to retval, which is passed in
                            // as the target list.
                            ezlaService.SetEzlaDataToImport(importXml, retval);
                        }
                    }
                }
            }
            // The last-sync date moves forward only on this path or the empty-download path, not
            // after an error or a cancelled dialog.
            settings.LastSynchronize = DateTime.Now;
            // Results are ordered by surname with the culture-sensitive string.CompareTo.
            retval.Sort((x, y) => x.EzlaEmployeeData.Surname.CompareTo(y.EzlaEmployeeData.Surname));
            return retval;
        }

        /// <summary>
        /// Copies the XML through a reader and a writer to produce a single well-formed document,
        /// then deserializes it. Empty input, a failed copy or a failed deserialization all give
        /// null.
        /// </summary>
        protected RaportEzla DeserializeRaportEzla(string xml)
        {
            RaportEzla retval = null;

            StringBuilder formattedXml = new StringBuilder();
            if (string.IsNullOrEmpty(xml))
            {
                return retval;
            }

            // Fragment conformance lets the reader accept input that is not a complete document on
            // its own.
            using (var stringReader = new StringReader(xml))
            using (var xmlReader = XmlReader.Create(stringReader,
                        new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Fragment }))
            using (var xmlTextWriter = XmlWriter.Create(new StringWriter(formattedXml)))
            {
                try
                {
                    xmlTextWriter.WriteStartDocument();
                    while (xmlReader.Read())
                    {
                        switch (xmlReader.NodeType)
                        {
                            // Only elements, attributes, text, end tags, processing instructions
                            // and significant whitespace are copied; comments, CDATA sections and
                            // any other node types are dropped.
                            case XmlNodeType.Element:
                                {
                                    xmlTextWriter.WriteStartElement(xmlReader.Prefix, xmlReader.LocalName, xmlReader.NamespaceURI);
                                    xmlTextWriter.WriteAttributes(xmlReader, true);
                                    // The reader reports no EndElement for an empty element, so it
                                    // has to be closed here.
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        xmlTextWriter.WriteEndElement();
                                    }
                                    break;
                                }
                            case XmlNodeType.Text:
                                {
                                    xmlTextWriter.WriteString(xmlReader.Value);
                                    break;
                                }
                            case XmlNodeType.EndElement:
                                {
                                    xmlTextWriter.WriteFullEndElement();
                                    break;
                                }
                            case XmlNodeType.ProcessingInstruction:
                                {
                                    xmlTextWriter.WriteProcessingInstruction(xmlReader.Name, xmlReader.Value);
                                    break;
                                }
                            case XmlNodeType.SignificantWhitespace:
                                {
                                    xmlTextWriter.WriteWhitespace(xmlReader.Value);
                                    break;
                                }
                        }
                    }
                    xmlTextWriter.WriteEndDocument();
                    xmlTextWriter.Flush();
                }
                catch
                {
                    // Clearing the buffer makes the deserialization below fail, so a broken input
                    // ends as null.
                    formattedXml.Clear();
                }
            }

            try
            {
                XmlSerializer xsSubmit = new XmlSerializer(typeof(RaportEzla));

                using (System.IO.TextReader reader = new StringReader(formattedXml.ToString()))
                {
                    retval = (RaportEzla)xsSubmit.Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }

            return retval;
        }

        /// <summary>
        /// Without a message service the message is dropped silently.
        /// </summary>
        protected void ShowMessage(string error, MessageIcon messageIcon = MessageIcon.Error)
        {
            if (messageBoxService == null)
            {
                return;
            }

            // Dispatcher.Invoke runs the box synchronously on the UI thread, so background callers
            // can use this, and the caller waits until the box is closed.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
               new Action(
               delegate
               {
                    messageBoxService.ShowMessage(error, applicationInfo.ProductName, MessageButton.OK, messageIcon);
               }));
        }
    }
}
