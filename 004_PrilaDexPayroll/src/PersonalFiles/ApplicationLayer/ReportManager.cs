/*
 * Turns the document filters into a ReportDataIn request, sends it through the report client from
 * the connection manager, and returns the rows of the response. Document types are either the ones
 * chosen explicitly or, when none are chosen, all cached types that belong to the chosen sections.
 */
using PersonalFilesApi.BusinessModel.Reports;
using PersonalFilesApi.Client;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class ReportManager : IReportManager
    {
        private IConnectionManager connectionManager;
        private IUnityContainer container;

        public ReportManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Throws when the connection is not active and returns null when no report client is
        /// available. DocumentExists is always sent as false. A null Employees list is sent as an
        /// empty list.
        /// </summary>
        public List<ReportDataOut> GetReport(IDocumentFilters filters)
        {
            if (!this.connectionManager.IsConnectionActive(false))
            {
                //Nie mozna wygenerowac raportu
                throw new Exception(PersonalFilesResources.NoConnection);
            }

            ReportCli reportCLient = this.connectionManager.GetReportClient(false);

            if (reportCLient != null)
            {
                ReportDataIn reportIn = new ReportDataIn();

                reportIn.IsRequired = filters.Required;
                reportIn.DocumentExists = false;

                reportIn.Employees = new List<PersonalFilesApi.BusinessModel.Employee>();
                if (filters.Employees != null)
                {
                    foreach (IEmplData empl in filters.Employees)
                    {
                        PersonalFilesApi.BusinessModel.Employee e = new PersonalFilesApi.BusinessModel.Employee();
                        // Only the employee id is sent, as ExternalId; no other employee field is
                        // copied.
                        e.ExternalId = empl.id;
                        reportIn.Employees.Add(e);
                    }
                }

                // DocumentTypes stays null when neither document types nor sections are chosen.
                reportIn.DocumentTypes = null;
                if (filters.DocumentTypes != null && filters.DocumentTypes.Count > 0)
                {
                    //wybrane konrketne typy dokumentow
                    reportIn.DocumentTypes = new List<PersonalFilesApi.BusinessModel.DocumentType>();
                    foreach (PersonalFilesApi.BusinessModel.DocumentType docType in filters.DocumentTypes)
                    {
                        PersonalFilesApi.BusinessModel.DocumentType d = new PersonalFilesApi.BusinessModel.DocumentType();
                        // Only the Id of each chosen type is copied into a new object.
                        d.Id = docType.Id;
                        reportIn.DocumentTypes.Add(d);
                    }
                }
                else if ((filters.DocumentTypes == null) || (filters.DocumentTypes != null && filters.DocumentTypes.Count == 0))
                {
                    //wszystkie typy dokumentow w wybranych sekcjach

                    if (filters.Sections != null && filters.Sections.Count > 0)
                    {
                        List<long> sectionIds = filters.Sections.Select(x => x.Id).ToList();

                        // Example: with no chosen types and sections 3 and 7, every cached type
                        // whose SectionId is 3 or 7 is sent. Types without a SectionId are left
                        // out.
                        reportIn.DocumentTypes = DocumentTypesCache.Get(container).Where(x => x.SectionId.HasValue && sectionIds.Contains(x.SectionId.Value)).ToList();
                    }
                }

                if (filters.ExpiryDate.HasValue)
                {
                    reportIn.ExpiryDate = filters.ExpiryDate;
                }

                // Returns only the Data part of the client's response.
                return reportCLient.GetDocumentsReportByFilter(reportIn).Data;
            }

            return null;
        }
    }
}
