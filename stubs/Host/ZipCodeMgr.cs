// Stands in for the native program's register of postal codes (IZipCodeMgr): the codes the test
// or run puts in.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class ZipCodeMgr : IZipCodeMgr
    {
        public Dictionary<string, IZipCodeInfo> Codes { get; } = new Dictionary<string, IZipCodeInfo>();

        public IZipCodeInfo GetPostOfficeFromCodeZip(string zipCode)
        {
            return zipCode != null && Codes.TryGetValue(zipCode, out var info) ? info : null;
        }
    }
}
