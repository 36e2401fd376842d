// Stands in for the shell's online help (IHelpOnline): it keeps the help topic set for each view.
using System.Collections.Generic;
using PrilaDex.App.Interfaces;

namespace Stubs.Host
{
    public class HelpOnline : IHelpOnline
    {
        public Dictionary<object, long> HelpIds { get; } = new Dictionary<object, long>();

        public void SetHelpID(object control, long helpId)
        {
            if (control != null)
            {
                HelpIds[control] = helpId;
            }
        }
    }
}
