// Stands in for the database table of PPK documents (IPpkFileRepository): rows kept in memory,
// numbered from 1 as they are saved.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class PpkFileRepository : IPpkFileRepository
    {
        public List<IPpkFile> Rows { get; } = new List<IPpkFile>();

        public IPpkFile GetDocumentById(int id)
        {
            return Rows.FirstOrDefault(x => x.Id == id);
        }

        public int SavePpkFile(IPpkFile file)
        {
            if (!Rows.Contains(file))
            {
                file.Id = Rows.Count + 1;
                Rows.Add(file);
            }

            return file.Id;
        }
    }
}
