// Stands in for the database store of e-ZLA certificates (IEzlaRepository): certificates kept in
// memory with their source text, kind and status, and the links to the events made from them.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Interfaces.Enums;

namespace Stubs.Host
{
    public class EzlaRepository : IEzlaRepository
    {
        public List<Stored> Certificates { get; } = new List<Stored>();

        public List<IEzlaIdEventId> Links { get; } = new List<IEzlaIdEventId>();

        public IEzlaData GetEzlaDataByEventId(long eventId)
        {
            return ByEvent(eventId)?.Data;
        }

        public List<IEzlaData> GetEzlaDataByStatus(EzlaEntityStatus status)
        {
            return Certificates.Where(c => c.Status == status).Select(c => c.Data).ToList();
        }

        public void SaveEzlaData(IEzlaData ezlaData, string originalData, EzlaEntityType type)
        {
            ezlaData.Id = Certificates.Count + 1;
            var xml = type == EzlaEntityType.ez_zla_odebraneWyszukanieWExe ? originalData : null;
            Certificates.Add(new Stored { Id = ezlaData.Id, Data = ezlaData, OriginalData = originalData, XmlContent = xml, Type = type, Status = EzlaEntityStatus.New });
        }

        public void SaveEzlaIdEventId(IEzlaIdEventId ezlaIdEventId)
        {
            Links.Add(ezlaIdEventId);
        }

        public void SetEzlaDataStatus(long ezlaId, EzlaEntityStatus status)
        {
            Certificates.Where(c => c.Id == ezlaId).ToList().ForEach(c => c.Status = status);
        }

        public bool RemoveEzlaDataByIds(List<long> ids)
        {
            return Certificates.RemoveAll(c => ids.Contains(c.Id)) > 0;
        }

        public IEzlaOriginalData GetEzlaOriginalDataByEventId(long eventId)
        {
            return ByEvent(eventId);
        }

        private Stored ByEvent(long eventId)
        {
            var link = Links.FirstOrDefault(l => l.EventId == eventId);
            return link == null ? null : Certificates.FirstOrDefault(c => c.Id == link.EzlaId);
        }

        /// <summary>
        /// A stored certificate.
        /// </summary>
        public class Stored : IEzlaOriginalData
        {
            public long Id { get; set; }

            public IEzlaData Data { get; set; }

            public string XmlContent { get; set; }

            public string OriginalData { get; set; }

            public EzlaEntityType Type { get; set; }

            public EzlaEntityStatus Status { get; set; }
        }
    }
}
