using System.IO;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.UpgradeResource
{
    /// <summary>
    /// Data shipped for upgrading the personal-files server: the document types every company
    /// gets (JSON list with each type's section name).
    /// </summary>
    public static class UpgradeResource
    {
        public static byte[] DocumentTypes
        {
            get
            {
                using (var stream = typeof(UpgradeResource).Assembly.GetManifestResourceStream("PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.UpgradeResource.DocumentTypes.json"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
