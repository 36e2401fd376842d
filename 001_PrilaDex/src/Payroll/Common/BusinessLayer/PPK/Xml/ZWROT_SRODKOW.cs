/*
 * Models a return-of-funds element with a payout date, a period string and four amounts. Each
 * amount follows SKLADKA's arrangement: one protected double is shared by two properties. The
 * ignored double property rounds to cents on write. The string property carries the XML element as
 * invariant two-decimal text. DATA_WYPLATY is written as xs:date, so its time of day is dropped.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ZWROT_SRODKOW
    {

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public DateTime DATA_WYPLATY { get; set; }

        /// <remarks/>
        public string SKL_ZA_OKRES { get; set; }

        /// <summary>
        /// Backing value read and written by both UCZ_WAR_POD and UCZ_WAR_PODstr.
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
            // Example: 0.625 is stored as 0.63, where midpoint-to-even would give 0.62.
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dUCZ_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

        [XmlElement(ElementName = "UCZ_WAR_POD")]
        public string UCZ_WAR_PODstr
        {
            get
            {
                // Uses a dot and exactly two decimals, so 12 becomes "12.00" under any thread
                // culture.
                return this.dUCZ_WAR_POD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                // A null, signed or comma-grouped string fails to parse and leaves 0. A parsed
                // value is stored without the rounding in UCZ_WAR_POD.
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dUCZ_WAR_POD);
            }
        }

        /// <summary>
        /// Backing value for the UCZ_WAR_DOD pair, shared the same way.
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

        [XmlElement(ElementName = "UCZ_WAR_DOD")]
        public string UCZ_WAR_DODstr
        {
            get
            {
                return this.dUCZ_WAR_DOD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                // As with the setter above, a failed parse stores 0 and a parsed value is not
                // rounded.
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dUCZ_WAR_DOD);
            }
        }

        /// <summary>
        /// Backing value for the FIR_WAR_POD pair.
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
            // Rounds to cents with midpoints away from zero, like the other double setters.
            set
            {
                // Mantis:[41841]. Reguła zaokrąglenia 0.005 (5 groszy) do góry.
                this.dFIR_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            }
        }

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
        /// Backing value for the FIR_WAR_DOD pair, the last of the four amounts.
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

        [XmlElement(ElementName = "FIR_WAR_DOD")]
        public string FIR_WAR_DODstr
        {
            get
            {
                return this.dFIR_WAR_DOD.ToString("0.00", CultureInfo.InvariantCulture);
            }
            set
            {
                // The last of the four text setters: like the others, it stores the parsed number
                // unrounded and 0 on failure.
                double.TryParse(value,
                                NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture,
                                out this.dFIR_WAR_DOD);
            }
        }
    }
}
