/*
 * Models an XML-serialized subject that is either a physical or a non-physical person, with a rola
 * attribute. A flag kept out of the XML is mirrored into the non-physical identifier's
 * REGONSpecified, whichever of the two is set first, and the constructor starts it at true.
 * Read-only helpers pick the NIP, tell which kind of person is filled in and build short display
 * texts from it.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class AnySubjectWithoutAddress2
    {
        /// <summary>
        /// Setting the flag here means any identifier assigned later gets REGONSpecified = true,
        /// unless the flag is changed first.
        /// </summary>
        public AnySubjectWithoutAddress2()
        {
            this.OsobaNiefizycznaREGONSpecified = true;
        }

        [XmlElement("OsobaFizyczna")]
        public IdentifierOfPhysicalPerson2 OsobaFizyczna { get; set; }

        private IdentifierOfNonPhysicalPerson osobaNiefizyczna;
        [XmlElement("OsobaNiefizyczna")]
        public IdentifierOfNonPhysicalPerson OsobaNiefizyczna
        {
            get
            {
                return this.osobaNiefizyczna;
            }

            set
            {
                this.osobaNiefizyczna = value;
                // Assigning an identifier overwrites its own REGONSpecified with this subject's
                // flag. For example, an identifier whose REGONSpecified was false becomes true
                // while the flag keeps its default.
                if (this.osobaNiefizyczna != null)
                {
                    this.osobaNiefizyczna.REGONSpecified = this.OsobaNiefizycznaREGONSpecified;
                }
            }
        }

        private bool osobaNiefizycznaREGONSpecified;
        [XmlIgnore]
        public bool OsobaNiefizycznaREGONSpecified
        {
            get
            {
                return this.osobaNiefizycznaREGONSpecified;
            }
            set
            {
                this.osobaNiefizycznaREGONSpecified = value;
                // Pushing the new value into an identifier that is already assigned keeps the two
                // in step when the flag is set after the identifier.
                if (this.OsobaNiefizyczna != null)
                {
                    this.OsobaNiefizyczna.REGONSpecified = value;
                }
            }
        }

        [XmlAttribute("rola")]
        public string rola { get; set; }

        public string NIP
        {
            get
            {
                // Uses the physical person's NIP only when it is non-empty. Otherwise it reads
                // OsobaNiefizyczna.NIP, so OsobaNiefizyczna must be set in that case.
                if (this.OsobaFizyczna != null
                    && !string.IsNullOrEmpty(this.OsobaFizyczna.NIP))
                    return this.OsobaFizyczna.NIP;
                else
                    return this.OsobaNiefizyczna.NIP;
            }
        }

        public bool IsPhysicalPerson
        {
            get
            {
                // Presence alone is not enough: a person counts only with a non-empty NIP, and
                // this property and IsNonPhysicalPerson can both be true.
                return this.OsobaFizyczna != null
                    && !string.IsNullOrEmpty(this.OsobaFizyczna.NIP);
            }
        }

        public bool IsNonPhysicalPerson
        {
            get
            {
                return this.OsobaNiefizyczna != null
                    && !string.IsNullOrEmpty(this.OsobaNiefizyczna.NIP);
            }
        }

        public string PhysicalPersonInfo
        {
            get
            {
                if (this.IsPhysicalPerson)
                    return string.Format("{0}, {1}, {2}", this.OsobaFizyczna.Nazwisko, this.OsobaFizyczna.ImiePierwsze, this.OsobaFizyczna.DataUrodzenia);
                else return string.Empty;
            }
        }

        public string NonPhysicalPersonInfo
        {
            get
            {
                if (this.IsNonPhysicalPerson)
                {
                    // REGON is appended only when REGONSpecified is true, and that follows this
                    // subject's flag, so the text is either "PelnaNazwa, REGON" or just
                    // PelnaNazwa.
                    if (this.OsobaNiefizyczna.REGONSpecified)
                        return string.Format("{0}, {1}", this.OsobaNiefizyczna.PelnaNazwa, this.OsobaNiefizyczna.REGON);
                    else
                        return string.Format("{0}", this.OsobaNiefizyczna.PelnaNazwa);
                }
                else return string.Empty;
            }
        }
    }
}
