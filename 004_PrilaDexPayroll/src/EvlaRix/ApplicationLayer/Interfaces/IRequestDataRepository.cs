using System;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Stores request data and tracks whether this instance finished its first data initialization.
    /// </summary>
    public interface IRequestDataRepository : IDisposable
    {
        /// <summary>
        /// Zapis nowych danych w bazie danych
        /// </summary>
        /// <returns>Zwraca Id nowego rekordu</returns>
        Guid SaveNewData(string s, bool instanceInitialization);

        Guid GetInstanceInitializationGuid();

        void SetInstanceFirstDataInitialization();

        bool IsFirstInitializationCompleted();

        void SetInstanceInitializationFinished();
    }
}
