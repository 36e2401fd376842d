using System.Collections;
using System.Collections.Generic;
using PrilaDex.Payroll.eZLA.Interfaces;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Payroll.eZLA.ViewLayer
{
    /// <summary>
    ///     Wybór potomków dla gridu
    /// </summary>
    public class CustomChildrenSelector : IChildNodesSelector
    {

        /// <summary>
        ///     Do metody wejdzie lista utworzona przez IntegrationService przy wczytywaniu plików na ekran
        /// </summary>
        public IEnumerable SelectChildren(object item)
        {
            // An import item yields its certificates and a certificate yields its events, which
            // makes a three-level tree; any other row is a leaf because it returns null.
            if (item is IEzlaDataToImport)
            {
                return (item as IEzlaDataToImport).eZLAData;
            }
            else if (item is IEzlaData)
            {
                return (item as IEzlaData).eZLAEventDataList;
            }
            else
            {
                return null;
            }
        }
    }
}
