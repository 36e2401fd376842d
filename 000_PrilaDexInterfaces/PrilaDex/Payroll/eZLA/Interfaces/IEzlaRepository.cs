using System.Collections.Generic;
using PrilaDex.Payroll.eZLA.Interfaces.Enums;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// The stored e-ZLA certificates.
    /// </summary>
    public interface IEzlaRepository
    {
        /// <summary>
        /// The certificate linked to the event instance; null when none is.
        /// </summary>
        IEzlaData GetEzlaDataByEventId(long eventId);

        List<IEzlaData> GetEzlaDataByStatus(EzlaEntityStatus status);

        /// <summary>
        /// Stores a certificate with its source text and kind; gives it its id.
        /// </summary>
        void SaveEzlaData(IEzlaData ezlaData, string originalData, EzlaEntityType type);

        void SaveEzlaIdEventId(IEzlaIdEventId ezlaIdEventId);

        void SetEzlaDataStatus(long ezlaId, EzlaEntityStatus status);

        bool RemoveEzlaDataByIds(List<long> ids);

        IEzlaOriginalData GetEzlaOriginalDataByEventId(long eventId);
    }
}
