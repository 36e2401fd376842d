/*
 * Picks how eZLA data is read: it keeps the injected services and builds, per request, either an
 * API reader or a file reader from the given parameters.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.eZLA.Interfaces;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class EzlaSourceReaderFactory : IEzlaSourceReaderFactory
    {
        protected IEzlaService ezlaService;
        protected IApplicationInfo applicationInfo;
        protected IZusReportsRepository zusReportsRepository;
        protected IEzlaSettings settings;
        protected ICompanyDataService companyDataService;
        protected IEzlaUIService ezlaUIService;

        public EzlaSourceReaderFactory(IEzlaService ezlaService, IApplicationInfo applicationInfo, IZusReportsRepository zusReportsRepository, IEzlaSettings settings, ICompanyDataService companyDataService, IEzlaUIService ezlaUIService)
        {
            this.ezlaService = ezlaService;
            this.applicationInfo = applicationInfo;
            this.zusReportsRepository = zusReportsRepository;
            this.settings = settings;
            this.companyDataService = companyDataService;
            this.ezlaUIService = ezlaUIService;
        }

        /// <summary>
        /// API mode takes precedence and ignores Paths. Otherwise at least one path is needed, and
        /// with none the method returns null, which callers must handle. Parameters must not be
        /// null, and Paths must not be null when API mode is off.
        /// </summary>
        public IEzlaSourceDataReader GetSourceDataReader(IEzlaSourceDataParameters parameters)
        {
            if (parameters.IsAPIRequest)
            {
                // The message box service comes from the parameters and is null unless the caller
                // set it.
                return new EzlaApiDataReader(zusReportsRepository, settings, companyDataService, ezlaService, parameters.messageBoxService, applicationInfo, ezlaUIService);
            }
            else if (!parameters.IsAPIRequest && parameters.Paths.Count > 0)
            {
                return new EzlaFilesDataReader(parameters.Paths, ezlaService, applicationInfo, parameters.messageBoxService);
            }
            return null;
        }
    }
}
