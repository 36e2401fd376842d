using System;
using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// The dictionaries of the common library, by guid; their elements are read through FElements.
    /// </summary>
    public static class FDicts
    {
        public static Dictionary<Guid, IDict> Dicts { get; } = new Dictionary<Guid, IDict>();

        /// <summary>
        /// Gives the dictionary of the guid; null when it is unknown.
        /// </summary>
        public static IResult GetDictByGuid(Guid guid, out IDict dict)
        {
            Dicts.TryGetValue(guid, out dict);
            return new CResult("FDicts.GetDictByGuid");
        }

        /// <summary>
        /// Gives the number id of the dictionary of the guid; 0 when it is unknown.
        /// </summary>
        public static IResult GetDictionaryIdFromGuid(Guid guid, out int dictId)
        {
            Dicts.TryGetValue(guid, out IDict dict);
            dictId = dict?.Id?.IntId ?? 0;
            return new CResult("FDicts.GetDictionaryIdFromGuid");
        }

        /// <summary>
        /// Gives the dictionary of the identifier's guid; null when it is unknown.
        /// </summary>
        public static IResult GetDict(IIdentifier dictId, out IDict dict)
        {
            Dicts.TryGetValue(dictId.GuidId, out dict);
            return new CResult("FDicts.GetDict");
        }
    }
}
