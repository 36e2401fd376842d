using System.Collections.Generic;
using DevExpress.Mvvm;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Where certificates are read from: the insurer's service or the given files.
    /// </summary>
    public interface IEzlaSourceDataParameters
    {
        bool IsAPIRequest { get; set; }

        IList<string> Paths { get; set; }

        IMessageBoxService messageBoxService { get; set; }
    }
}
