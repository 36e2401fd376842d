/*
 * Asks the factory for a reader that matches the given parameters and returns what that reader
 * reads. GetSourceReader always throws NotSupportedException, so readers are obtained only inside
 * ReadSourceData.
 */
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class EzlaDataProcessingService : IEzlaDataProcessingService
    {
        protected IEzlaSourceReaderFactory ezlaSourceReaderFactory;
        protected IImportAbsence importAbsence;


        public EzlaDataProcessingService(IEzlaSourceReaderFactory ezlaSourceReaderFactory, IImportAbsence importAbsence)
        {
            this.ezlaSourceReaderFactory = ezlaSourceReaderFactory;
            this.importAbsence = importAbsence;
        }

        public IEzlaSourceDataReader GetSourceReader(IEzlaSourceDataParameters parameters)
        {
            throw new NotSupportedException();
        }

        public List<IEzlaDataToImport> ReadSourceData(IEzlaSourceDataParameters parameters)
        {
            // Starts with an empty list, so parameters the factory has no reader for give an empty
            // result rather than null.
            List<IEzlaDataToImport> result = new List<IEzlaDataToImport>();
            var reader = this.ezlaSourceReaderFactory.GetSourceDataReader(parameters);
            if (reader != null)
                result = reader.ReadDataFromSource();
            return result;
        }
    }
}
