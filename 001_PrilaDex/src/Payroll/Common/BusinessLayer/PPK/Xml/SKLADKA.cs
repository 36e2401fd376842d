/*
 * Models a contribution element for XmlSerializer. Each of the four amounts lives in one protected
 * double that two properties share. The double property is ignored by the serializer and rounds to
 * cents on write. Its string twin carries the XML element of the same name and converts with the
 * invariant culture in both directions. UCZ_OBNIZ_SKL_POD is serialized directly and kept to "N"
 * or "T". The lists, the base salary and the deduction amounts are marked XmlIgnore and exist only
 * in memory.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <summary>
    /// <para xml:lang="en">XSD Document: PPK</para>
    /// <para xml:lang="pl">XSD Dokument: PPK</para>
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class SKLADKA : KiPIdentifiable
    {
        /// <remarks/>
        public string SKL_ZA_OKRES { get; set; }

        [XmlIgnore]
        public int IdOkresu { get; set; }

        /// <summary>
        /// Backing value for both UCZ_WAR_POD and UCZ_WAR_PODstr, so writing either property
        /// changes what the other returns.
        /// </summary>
        [XmlIgnore]
        protected double dUCZ_WAR_POD;

        [XmlIgnore]
        public double UCZ_WAR_POD
        {
            get
            {
                return dUCZ_WAR_POD;
            }
            // Example: 10.125 is stored as 10.13 and -10.125 as -10.13, where midpoint-to-even
            // would give 10.12.
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dUCZ_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Special field for ease validation of Serialized XML
        /// </summary>
        [XmlElement(ElementName = "UCZ_WAR_POD")]
        public string UCZ_WAR_PODstr
        {
            get
            {
                // Always writes a dot and exactly two decimals, whatever the thread culture, so
                // 7.5 becomes "7.50" even where the decimal separator is a comma.
                return this.dUCZ_WAR_POD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                // Only digits and one decimal point are accepted, so null, "-3.00" or "1,234.00"
                // fail and TryParse stores 0. A parsed value goes straight into the field without
                // the rounding in the double setter.
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dUCZ_WAR_POD);
            }
        }

        /// <summary>
        /// Backing value for the UCZ_WAR_DOD pair, shared the same way as dUCZ_WAR_POD.
        /// </summary>
        [XmlIgnore]
        protected double dUCZ_WAR_DOD;

        [XmlIgnore]
        public double UCZ_WAR_DOD
        {
            get
            {
                return dUCZ_WAR_DOD;
            }
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dUCZ_WAR_DOD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Special field for ease validation of Serialized XML
        /// </summary>
        [XmlElement(ElementName = "UCZ_WAR_DOD")]
        public string UCZ_WAR_DODstr
        {
            get
            {
                return this.dUCZ_WAR_DOD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                // As with UCZ_WAR_PODstr, a failed parse leaves 0 and a parsed value is not
                // rounded.
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dUCZ_WAR_DOD);
            }
        }

        /// <summary>
        /// Backing value for the FIR_WAR_POD pair: it is rounded on the double side and written as
        /// invariant text on the XML side.
        /// </summary>
        [XmlIgnore]
        protected double dFIR_WAR_POD;

        [XmlIgnore]
        public double FIR_WAR_POD
        {
            get
            {
                return dFIR_WAR_POD;
            }
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dFIR_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Special field for ease validation of Serialized XML
        /// </summary>
        [XmlElement(ElementName = "FIR_WAR_POD")]
        public string FIR_WAR_PODstr
        {
            get
            {
                return this.dFIR_WAR_POD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dFIR_WAR_POD);
            }
        }

        /// <summary>
        /// Backing value for the FIR_WAR_DOD pair, the last of the four amounts that reach the XML
        /// as two-decimal text.
        /// </summary>
        [XmlIgnore]
        protected double dFIR_WAR_DOD;

        [XmlIgnore]
        public double FIR_WAR_DOD
        {
            get
            {
                return dFIR_WAR_DOD;
            }
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dFIR_WAR_DOD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Special field for ease validation of Serialized XML
        /// </summary>
        [XmlElement(ElementName = "FIR_WAR_DOD")]
        public string FIR_WAR_DODstr
        {
            get
            {
                return this.dFIR_WAR_DOD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dFIR_WAR_DOD);
            }
        }
                
        /// <summary>
        /// Rounded like the amounts above, but it has no string twin and is ignored by the
        /// serializer, so it never appears in the XML.
        /// </summary>
        [XmlIgnore]
        protected double dProc_WPL_Podst_Prac;

        [XmlIgnore]
        public double Proc_WPL_Podst_Prac
        {
            get
            {
                return dProc_WPL_Podst_Prac; 
            }
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dProc_WPL_Podst_Prac = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public List<SKLADKA> skladkaOnPlus { get; set; } = new List<SKLADKA>();
        /// <remarks/>
        [XmlIgnore]
        public List<SKLADKA> skladkaOnMinus { get; set; } = new List<SKLADKA>();

        /// <summary>
        /// Holds only "N" or "T", because the setter below drops anything else.
        /// </summary>
        [XmlIgnore]
        protected string uCZ_OBNIZ_SKL_POD;

        /// <summary>
        /// Starts the flag at "N", so the element is written as "N" when no value was ever
        /// assigned.
        /// </summary>
        public SKLADKA()
        {
            //Domyślne wartości
            this.uCZ_OBNIZ_SKL_POD = "N";//NIE
        }
        public string UCZ_OBNIZ_SKL_POD
        {
            get
            {
                return this.uCZ_OBNIZ_SKL_POD;
            }
            set
            {
                // Matching ignores case, so "t" is stored as "T".
                switch (value.ToUpper())
                {
                    case "N":
                        this.uCZ_OBNIZ_SKL_POD = "N";
                        break;

                    case "T":
                        this.uCZ_OBNIZ_SKL_POD = "T";
                        break;

                    // Any other value, such as "X" or "", is dropped and the previous value stays.
                    default: break;
                }
            }
        }
        #region Mantis:73071
        /// <summary>
        /// Stored unrounded; only the getter rounds, so repeated writes do not compound rounding.
        /// </summary>
        [XmlIgnore]
        private double dPodstawaWynagrodzenia;

        [XmlIgnore]
        public double PodstawaWynagrodzenia
        {
            // Rounds on every read with midpoints away from zero: a stored 3500.125 reads as
            // 3500.13.
            get { return Math.Round(this.dPodstawaWynagrodzenia, 2, MidpointRounding.AwayFromZero); }
            set { this.dPodstawaWynagrodzenia = value; }
        }
        #endregion

        #region Korekta
        /// <summary>
        /// Not initialized, so it is null until a caller assigns it. skladkaOnPlus and
        /// skladkaOnMinus, by contrast, start as empty lists.
        /// </summary>
        [XmlIgnore]
        public List<IPpkContributionCorrectionAccount> correctionsAccout { get; set; }
        [XmlIgnore]
        public List<SKLADKA> correctionsAccoutSkladka { get; set; }
        #endregion

        #region Mantis:75293 - płatność przed i po 60
        /// <summary>
        /// These eight amounts are plain auto-properties: none of them is rounded and none is
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public double dWplataPotracenia_WPL_Podst_Prac { get; set; }
        [XmlIgnore]
        public double dWplataPotracenia_WPL_Podst_Firma { get; set; }
        [XmlIgnore]
        public double dWplataPotracenia_WPL_Dod_Prac { get; set; }
        [XmlIgnore]
        public double dWplataPotracenia_WPL_Dod_Firma { get; set; }
        [XmlIgnore]
        public double dWplataPrzedPotraceniem_WPL_Podst_Prac { get; set; }
        [XmlIgnore]
        public double dWplataPrzedPotraceniem_WPL_Podst_Firma { get; set; }
        [XmlIgnore]
        public double dWplataPrzedPotraceniem_WPL_Dod_Prac { get; set; }
        [XmlIgnore]
        public double dWplataPrzedPotraceniem_WPL_Dod_Firma { get; set; }
        #endregion
    }
}
