/*
 * Supplies the rows to import from the report service rather than from files. The constructor
 * builds a ZusReportService from the injected repository, settings and UI services, and
 * ReadDataFromSource returns that service's list on each call.
 */
using DevExpress.Mvvm;
using PersonalFilesApi.DAL.Enums;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Annex.QEDM.Interfaces;
using PrilaDex.Payroll.Business.Validators;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Models;
using PrilaDex.Payroll.eZLA.Models.JsonResult;
using PrilaDex.Payroll.Files.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.Files.PersonalFiles.Interfaces.APIPersonalFiles;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    /// <summary>
    /// Odczyt danych z źródła na podstawie przekształconych przez ReportService danych
    /// </summary>
    public class EzlaApiDataReader : IEzlaSourceDataReader
    {
        /// <summary>
        /// Created once per reader, so every read goes through the same service instance.
        /// </summary>
        private IZusReportService reportService;
        public EzlaApiDataReader(IZusReportsRepository zusReportsRepository,
                                 IEzlaSettings settings,
                                 ICompanyDataService companyDataService,
                                 IEzlaService ezlaService,
                                 IMessageBoxService messageBoxService,
                                 PrilaDex.App.Interfaces.IApplicationInfo applicationInfo,
                                 IEzlaUIService ezlaUIService)
        {
            // Constructed directly from the injected dependencies rather than resolved from a
            // container.
            reportService = new ZusReportService(zusReportsRepository, settings, companyDataService, ezlaService, messageBoxService, applicationInfo, ezlaUIService);
        }

        public List<IEzlaDataToImport> ReadDataFromSource()
        {
            return reportService.GetEzlaDataToImport();
        }
    }
}
