/*
 * Inspects a file on disk and fills IsSignedFile, SignedDate and NameOfSignedFile. The constructor
 * does all the work, so the values are fixed once the object is built. Files ending .xml or .xades
 * are read as XML signatures, and .p7s or .sig files are read as CMS structures. Any other
 * extension, a missing path, or a failure while reading leaves the file reported as unsigned.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Xml;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles
{
    /// <summary>
    /// Tells whether a file is an electronically signed document: an XML signature (XAdES, with
    /// its signing time and the signed file named in its reference) or a CMS signature (.p7s,
    /// .sig, with the signed file named by the file name without that extension).
    /// </summary>
    public class SignedClass
    {
        /// <summary>
        /// Signature and Reference are matched in this namespace only, so same-named elements in
        /// another namespace are ignored.
        /// </summary>
        private const string DsNamespace = "http://www.w3.org/2000/09/xmldsig#";

        public bool IsSignedFile { get; private set; }

        public DateTimeOffset? SignedDate { get; private set; }

        public string NameOfSignedFile { get; private set; }

        public SignedClass(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            // Lower-cased, so ".XML" or ".P7S" match as well.
            var extension = Path.GetExtension(path).ToLowerInvariant();
            try
            {
                if (extension == ".xml" || extension == ".xades")
                {
                    ReadXmlSignature(path);
                }
                else if (extension == ".p7s" || extension == ".sig")
                {
                    ReadCmsSignature(path);
                }
            }
            catch (Exception)
            {
                // Reached on malformed XML, undecodable CMS bytes or an unparsable SigningTime;
                // the last can come after IsSignedFile was already set to true, hence the reset.
                IsSignedFile = false;
            }
        }

        private void ReadXmlSignature(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            // Only the first ds:Signature in the document is examined.
            var signature = document.GetElementsByTagName("Signature", DsNamespace).OfType<XmlElement>().FirstOrDefault();
            if (signature == null)
            {
                return;
            }
            IsSignedFile = true;
            // Matched by local name in any namespace, because XAdES puts SigningTime outside the
            // ds namespace; only descendants of this signature are searched.
            var time = signature.GetElementsByTagName("*").OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "SigningTime");
            if (time != null)
            {
                // Invariant culture accepts the ISO 8601 form with an offset or "Z", and the
                // offset is kept.
                SignedDate = DateTimeOffset.Parse(time.InnerText.Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
            // URIs starting with "#" point inside this document, such as signed properties, so the
            // first non-empty external URI is taken as the signed file.
            var reference = signature.GetElementsByTagName("Reference", DsNamespace).OfType<XmlElement>()
                .Select(r => r.GetAttribute("URI")).FirstOrDefault(u => !string.IsNullOrEmpty(u) && !u.StartsWith("#"));
            // Example: the URI "folder/my%20file.pdf" becomes "my file.pdf".
            NameOfSignedFile = reference == null ? null : Path.GetFileName(Uri.UnescapeDataString(reference));
        }

        private void ReadCmsSignature(string path)
        {
            var cms = new SignedCms();
            cms.Decode(File.ReadAllBytes(path));
            // A CMS structure that decodes but has no signer counts as unsigned.
            IsSignedFile = cms.SignerInfos.Count > 0;
            // Takes the first PKCS#9 signing-time attribute found across all signers' signed
            // attributes.
            var time = cms.SignerInfos.Cast<SignerInfo>().SelectMany(s => s.SignedAttributes.Cast<CryptographicAttributeObject>())
                .SelectMany(a => a.Values.Cast<AsnEncodedData>()).OfType<Pkcs9SigningTime>().FirstOrDefault();
            if (time != null)
            {
                // The offset follows the DateTime's Kind; a UTC value gives a zero offset.
                SignedDate = new DateTimeOffset(time.SigningTime);
            }
            // This is set even when there is no signer. Example: "contract.pdf.p7s" gives
            // "contract.pdf".
            NameOfSignedFile = Path.GetFileNameWithoutExtension(path);
        }
    }
}
