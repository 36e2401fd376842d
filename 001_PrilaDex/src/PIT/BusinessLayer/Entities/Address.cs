/*
 * Holds a Polish and a foreign address and exposes one of them through CurrentAddress.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class Address
    {
        public PolishAddress AdresPol { get; set; }

        public ForeignAddress AdresZagr { get; set; }

        /// <summary>
        /// Prefers AdresPol, then AdresZagr returned as a PolishAddress. If both are null it
        /// returns a fresh empty PolishAddress that is not stored, so it never yields null and
        /// edits to that object are lost.
        /// </summary>
        public PolishAddress CurrentAddress
        {
            get
            {
                if (this.AdresPol == null)
                {
                    if (this.AdresZagr == null)
                    {
                        return new PolishAddress();
                    }
                    else
                    {
                        return this.AdresZagr;
                    }
                }
                else
                {
                    return this.AdresPol;
                }
            }
        }
    }
}
