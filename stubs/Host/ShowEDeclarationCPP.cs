// Stands in for the native program's e-declaration viewer (IShowEDeclarationCPP): no viewer opens;
// the declaration names it was asked to show are kept.
using System.Collections.Generic;
using PrilaDex.PIT.Interfaces.CPP;

namespace Stubs.Host
{
    public class ShowEDeclarationCPP : IShowEDeclarationCPP
    {
        /// <summary>
        /// The names asked for, in order.
        /// </summary>
        public List<string> Shown { get; } = new List<string>();

        public void ShowDeclaration(string declarationName)
        {
            Shown.Add(declarationName);
        }
    }
}
