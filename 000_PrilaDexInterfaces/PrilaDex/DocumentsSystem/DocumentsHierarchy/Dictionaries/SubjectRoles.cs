using System;

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries
{
    /// <summary>
    /// The roles a subject has in a document of the register.
    /// </summary>
    public static class SubjectRoles
    {
        public static class Elements
        {
            public static readonly DictionaryElement TaxPayer = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0101"), "TaxPayer");
        }
    }
}
