using System;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// A file picked to be attached to a document.
    /// </summary>
    public interface IFileToImport
    {
        byte[] File { get; set; }

        Guid Id { get; set; }

        string Name { get; set; }

        bool New { get; set; }

        string Path { get; set; }

        bool ToRemove { get; set; }

        bool ToReplace { get; set; }

        bool IsSigned { get; set; }

        DateTime? SignedDate { get; set; }

        string NameOfSignedFile { get; set; }
    }
}
