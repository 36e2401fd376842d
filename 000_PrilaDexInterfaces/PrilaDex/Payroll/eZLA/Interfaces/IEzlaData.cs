/*
 * Fields of one e-ZLA certificate as the import reads, shows and stores it, with the names kept as
 * in the source. IEzlaDataToImport groups these certificates under one employee, and
 * IEzlaRepository saves and reads them.
 */
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IEzlaData
    {
        /// <summary>
        /// Assigned by IEzlaRepository.SaveEzlaData when the certificate is stored.
        /// </summary>
        long Id { get; set; }

        /// <summary>
        /// Holds the IEventAbsence items kept with the certificate. Because it is an
        /// ObservableCollection, bound views see items being added or removed.
        /// </summary>
        ObservableCollection<IEventAbsence> eZLAEventDataList { get; set; }

        string Seria { get; set; }

        string Numer { get; set; }

        string PESEL { get; set; }

        string ImieUbezpieczonego { get; set; }

        string NazwiskoUbezpieczonego { get; set; }

        string MiejsceUbezpieczenia { get; set; }

        string SeriaINumerPaszportu { get; set; }

        /// <summary>
        /// This date and every date below it is a DateTime? and may be null, so check HasValue
        /// before reading Value.
        /// </summary>
        DateTime? DataUrodzenia { get; set; }

        string KodPocztowy { get; set; }

        string Miejscowosc { get; set; }

        string Ulica { get; set; }

        string NumerDomu { get; set; }

        string NumerLokalu { get; set; }

        DateTime? DataPoczatkuNiezdolnosci { get; set; }

        DateTime? DataKoncaNiezdolnosci { get; set; }

        DateTime? DataPoczatkuPobytuWSzpitalu { get; set; }

        DateTime? DataKoncaPobytuWSzpitalu { get; set; }

        string WskazanieLekarskie { get; set; }

        string KodyLiteroweChoroby { get; set; }

        string NumerStatystycznyChoroby { get; set; }

        string KodPokrewienstwa { get; set; }

        DateTime? DataUrodzeniaOsobyPodOpieka { get; set; }

        string RodzajIdentyfikatoraPlatnika { get; set; }

        string IdentyfikatorPlatnika { get; set; }

        string NazwaZOZ { get; set; }

        string KodPocztowyZOZ { get; set; }

        string MiejscowoscZOZ { get; set; }

        string UlicaZOZ { get; set; }

        string NumerDomuZOZ { get; set; }

        string NumerLokaluZOZ { get; set; }

        string IdentyfikatorLekarza { get; set; }

        string ImieLekarza { get; set; }

        string NazwiskoLekarza { get; set; }

        DateTime? DataWystawieniaZaswiadczenia { get; set; }

        string StatusZaswiadczenia { get; set; }

        bool WasImported { get; set; }

        /// <summary>
        /// It is get-only here, so code working through IEzlaData can read Code but cannot set it.
        /// </summary>
        string Code { get; }
    }
}
