/*
 * Gathers the inputs of one document template. It holds a template name and many string sections
 * covering working time, breaks, rest, overtime, shift work, places of work, benefits, leave,
 * termination, training, night time, pay, attendance, absences, organisational units, social
 * insurance, PPE or PPK, work abroad and return conditions. It also holds bool flags for the
 * return guarantee, for printing groups of sections and for WithoutRegulation. Everything is a
 * plain settable property with no checks.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.Raporty
{
    public class _9874_TemplateObject
    {
        /// <summary>
        /// The strings are null until set, and no length or format is enforced on any of them.
        /// </summary>
        public string NazwaSzablonu
        {
            get;
            set;
        }
        public string NormaCzasuPracy
        {
            get;
            set;
        }
        public string WymiarCzasuPracy
        {
            get;
            set;
        }
        public string PrzerwyWPracy
        {
            get;
            set;
        }
        public string Odpoczynek
        {
            get;
            set;
        }
        public string GodzinyNadliczbowe
        {
            get;
            set;
        }
        public string PracaZmianowa
        {
            get;
            set;
        }
        public string MiejscaWykonywaniaPracy
        {
            get;
            set;
        }
        public string Swiadczenia
        {
            get;
            set;
        }
        public string WymiarUrlopu
        {
            get;
            set;
        }
        public string RozwiazanieStosunkuPracy
        {
            get;
            set;
        }
        public string PrawoDoSzkolen
        {
            get;
            set;
        }
        public string InnePorozumienia
        {
            get;
            set;
        }
        public string PoraNocna
        {
            get;
            set;
        }
        public string Wynagrodzenie
        {
            get;
            set;
        }
        public string PotwierdzeniePrzybycia
        {
            get;
            set;
        }
        public string Nieobecnosci
        {
            get;
            set;
        }
        public string JednostkaOrganizacyjna
        {
            get;
            set;
        }
        public string OrganOdpowiedzialny
        {
            get;
            set;
        }
        public string UpowaznieniDoKontroli
        {
            get;
            set;
        }
        /// <summary>
        /// These sections are free text, not amounts or codes, even where the topic is
        /// contributions or currency.
        /// </summary>
        public string SkladkiNaUbezpieczeniaSpoleczne
        {
            get;
            set;
        }
        public string PPE_PPK
        {
            get;
            set;
        }
        public string Panstwa
        {
            get;
            set;
        }
        public string WalutaWynagrodzenia
        {
            get;
            set;
        }
        public string InneSkladnikiWynagrodzenia
        {
            get;
            set;
        }
        public string OkresPracyZaGranica
        {
            get;
            set;
        }
        /// <summary>
        /// ZapewnieniePowrotu is a bool while WarunkiPowrotu carries its text. Nothing here keeps
        /// the two consistent.
        /// </summary>
        public bool ZapewnieniePowrotu
        {
            get;
            set;
        }
        public string WarunkiPowrotu
        {
            get;
            set;
        }
        /// <summary>
        /// The Print flags and WithoutRegulation are false on a new object until a caller sets
        /// them.
        /// </summary>
        public bool PrintBasicInfo
        {
            get;
            set;
        }
        public bool PrintRemoteWork
        {
            get;
            set;
        }
        public bool PrintInstitutions
        {
            get;
            set;
        }
        public bool PrintWorkingAbroad
        {
            get;
            set;
        }
        public bool WithoutRegulation
        {
            get;
            set;
        }
    }
}
