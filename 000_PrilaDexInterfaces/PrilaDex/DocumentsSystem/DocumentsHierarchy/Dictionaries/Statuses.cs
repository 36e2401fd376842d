/*
 * Fixed dictionary of document statuses, each a DictionaryElement pairing a constant Guid with a
 * symbol; ClientFacade stores a declaration's status as the Guid, setting Valid.Guid on each new
 * one.
 */
using System;

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries
{
    /// <summary>
    /// The statuses a document of the register goes through.
    /// </summary>
    public static class Statuses
    {
        /// <summary>
        /// The elements are static readonly, so each status is one shared instance.
        /// </summary>
        public static class Elements
        {
            /// <summary>
            /// Valid is the status AddDeclaration gives a declaration when it is registered.
            /// </summary>
            public static readonly DictionaryElement Valid = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0001"), "Valid");
            public static readonly DictionaryElement Signed = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0002"), "Signed");
            public static readonly DictionaryElement Sent = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0003"), "Sent");
            public static readonly DictionaryElement Confirmed = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0004"), "Confirmed");
            public static readonly DictionaryElement Rejected = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0005"), "Rejected");
            public static readonly DictionaryElement Canceled = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0006"), "Canceled");
        }
    }
}
