/*
 * Describes one PPK participant: identity, send flag and send text, join date, status, salary
 * base, monthly payment, four contribution amounts and four contribution percentages. Each numeric
 * property keeps its raw value in a private field and rounds it to two decimal places, halves away
 * from zero, only when read. Because of this, the stored value keeps full precision while every
 * reader, including the XmlSerializer, sees the rounded figure. DateOfJoinToPPK and Status are
 * marked XmlIgnore and are left out of XML output.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ParticipantInfo : IParticipantInfo
    {
        /// <summary>
        /// Send starts as "NIE". The explicit zeros equal the default value of a double field, so a
        /// new object reads 0 for every amount and percentage.
        /// </summary>
        public ParticipantInfo()
        {
            Send = "NIE";

            dPodstawaWynagrodzenia = 0;
            dWplataMiesieczna = 0;
            dWplataPodstPracownika = 0;
            dWplataDodatkowaPracownika = 0;
            dWplataPodstPracodawcy = 0;
            dWplataDodatkowaPracodawcy = 0;

            dProc_WPL_Podst_Prac = 0;
            dProc_WPL_Podst_Firma = 0;
            dProc_WPL_Dod_Prac = 0;
            dProc_WPL_Dod_Firma = 0;
        }
        public String Imie
        {
            get;
            set;
        }
        public String Nazwisko
        {
            get;
            set;
        }
        public String PESEL
        {
            get;
            set;
        }
        /// <summary>
        /// Plain text with no fixed set of values; only its starting value "NIE" is set here.
        /// </summary>
        public String Send
        {
            get;
            set;
        }
        public String DateOfSent
        {
            get;
            set;
        }
        /// <summary>
        /// XmlIgnore on these public properties keeps the join date and status out of XmlSerializer
        /// output, while the numeric properties below are still written.
        /// </summary>
        [XmlIgnore]
        public DateTime? DateOfJoinToPPK
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Status
        {
            get;
            set;
        }

        /// <summary>
        /// The setter stores the raw value and the getter rounds on every read. For example,
        /// setting 1.125 reads back 1.13 and setting -1.125 reads back -1.13, while the field still
        /// holds 1.125 or -1.125.
        /// </summary>
        [XmlIgnore]
        private Double dPodstawaWynagrodzenia;
        public Double PodstawaWynagrodzenia
        {
            get
            {
                return Math.Round(dPodstawaWynagrodzenia, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dPodstawaWynagrodzenia = value;
            }
        }

        [XmlIgnore]
        private Double dWplataMiesieczna;
        /// <summary>
        /// The monthly payment is stored independently. Nothing here computes it from, or checks it
        /// against, the four contribution amounts.
        /// </summary>
        public Double WplataMiesieczna
        {
            get
            {
                return Math.Round(dWplataMiesieczna, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dWplataMiesieczna = value;
            }
        }

        [XmlIgnore]
        private Double dWplataPodstPracownika;
        /// <summary>
        /// Same round-on-read pattern as the salary base: rounding to two places, with halves away
        /// from zero.
        /// </summary>
        public Double WplataPodstPracownika
        {
            get
            {
                return Math.Round(dWplataPodstPracownika, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dWplataPodstPracownika = value;
            }
        }

        [XmlIgnore]
        private Double dWplataDodatkowaPracownika;
        public Double WplataDodatkowaPracownika
        {
            get
            {
                return Math.Round(dWplataDodatkowaPracownika, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dWplataDodatkowaPracownika = value;
            }
        }

        [XmlIgnore]
        private Double dWplataPodstPracodawcy;
        /// <summary>
        /// The employer amounts follow the same pattern, so a sum of the rounded readings may
        /// differ by a cent from the rounded sum of the stored values.
        /// </summary>
        public Double WplataPodstPracodawcy
        {
            get
            {
                return Math.Round(dWplataPodstPracodawcy, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dWplataPodstPracodawcy = value;
            }
        }

        [XmlIgnore]
        private Double dWplataDodatkowaPracodawcy;
        public Double WplataDodatkowaPracodawcy
        {
            get
            {
                return Math.Round(dWplataDodatkowaPracodawcy, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dWplataDodatkowaPracodawcy = value;
            }
        }
        public int ID_KADRY
        {
            get;
            set;
        }
        public string IDPPK
        {
            get;
            set;
        }

        #region Procenty wpłat
        /// <summary>
        /// The percentages are rounded on read as well. For example, 1.5 reads as 1.5 and 0.125
        /// reads as 0.13.
        /// </summary>
        [XmlIgnore]
        private Double dProc_WPL_Podst_Prac;
        public Double Proc_WPL_Podst_Prac
        {
            get
            {
                return Math.Round(dProc_WPL_Podst_Prac, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dProc_WPL_Podst_Prac = value;
            }
        }

        [XmlIgnore]
        private Double dProc_WPL_Podst_Firma;
        public Double Proc_WPL_Podst_Firma
        {
            get
            {
                return Math.Round(dProc_WPL_Podst_Firma, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dProc_WPL_Podst_Firma = value;
            }
        }

        [XmlIgnore]
        private Double dProc_WPL_Dod_Prac;
        public Double Proc_WPL_Dod_Prac
        {
            get
            {
                return Math.Round(dProc_WPL_Dod_Prac, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dProc_WPL_Dod_Prac = value;
            }
        }

        [XmlIgnore]
        private Double dProc_WPL_Dod_Firma;
        public Double Proc_WPL_Dod_Firma
        {
            get
            {
                return Math.Round(dProc_WPL_Dod_Firma, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                dProc_WPL_Dod_Firma = value;
            }
        }
        #endregion
    }
}
