using System;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// A predefined element of a dictionary of the documents system: its guid and its symbol.
    /// </summary>
    public class DictionaryElement
    {
        public DictionaryElement(Guid guid, string symbol)
        {
            Guid = guid;
            Symbol = symbol;
        }

        public Guid Guid { get; }

        public string Symbol { get; }
    }
}
