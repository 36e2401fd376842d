/*
 * Carries the choices for picking an eZLA source reader: API mode off, an empty path list and no
 * message box service until the caller sets them.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class EzlaSourceDataParameters : Interfaces.IEzlaSourceDataParameters
    {
        public bool IsAPIRequest { get; set; }
        public IList<string> Paths { get; set; }
        public IMessageBoxService messageBoxService { get; set; }
        public EzlaSourceDataParameters()
        {
            IsAPIRequest = false;
            Paths = new List<string>();
            messageBoxService = null;
        }
    }
}
