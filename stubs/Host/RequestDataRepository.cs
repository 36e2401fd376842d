// Stands in for the database table of requests sent to the HR web service
// (IRequestDataRepository): rows kept in memory with the instance's initialization flags.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;

namespace Stubs.Host
{
    public class RequestDataRepository : IRequestDataRepository
    {
        public List<RequestData> Rows { get; } = new List<RequestData>();

        public bool FirstDataInitialization { get; set; }

        public bool InitializationFinished { get; set; }

        public Guid SaveNewData(string s, bool instanceInitialization)
        {
            var row = new RequestData(s, instanceInitialization ? 1 : 0) { Id = Rows.Count + 1 };
            Rows.Add(row);
            return row.RequestGuid;
        }

        /// <summary>
        /// The GUID of the last instance-creation request; Guid.Empty when none was saved.
        /// </summary>
        public Guid GetInstanceInitializationGuid()
        {
            return Rows.LastOrDefault(r => r.InstanceInitialization == 1)?.RequestGuid ?? Guid.Empty;
        }

        public void SetInstanceFirstDataInitialization()
        {
            FirstDataInitialization = true;
        }

        /// <summary>
        /// True once the first data was queued and until the instance's initialization is finished.
        /// </summary>
        public bool IsFirstInitializationCompleted()
        {
            return FirstDataInitialization && !InitializationFinished;
        }

        public void SetInstanceInitializationFinished()
        {
            InitializationFinished = true;
        }

        public void Dispose()
        {
        }
    }
}
