/*
 * Picks the status icon for rows of the import tree list. Only second-level rows whose parent node
 * holds an IEzlaDataToImport with an employee id above zero get an image, and the image is chosen
 * from the row's IconState.
 */
using DevExpress.Xpf.Grid.TreeList;
using PrilaDex.Payroll.eZLA.Interfaces;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PrilaDex.Payroll.eZLA.ViewLayer
{
    internal class ImportEzlaImageSelector : TreeListNodeImageSelector
    {
        /// <summary>
        /// Both bitmaps are loaded once per selector instance from pack URIs that point into the
        /// PrilaDex.Payroll.Common.ViewLayer assembly.
        /// </summary>
        private BitmapImage warningImg = new BitmapImage(new System.Uri(@"pack://application:,,,/PrilaDex.Payroll.Common.ViewLayer;component/eZLA/Images/icon_alert.png", System.UriKind.RelativeOrAbsolute));
        private BitmapImage okImg = new BitmapImage(new System.Uri(@"pack://application:,,,/PrilaDex.Payroll.Common.ViewLayer;component/eZLA/Images/icon_tick_green.png", System.UriKind.RelativeOrAbsolute));

        public override ImageSource Select(TreeListRowData rowData)
        {
            if (rowData.Level == 1)
            {
                IEzlaDataToImport dataToImport =
                    rowData?.Node?.ParentNode?.Content as IEzlaDataToImport;
                if (dataToImport != null)
                {
                    // Missing employee data or an id of zero or below makes this condition false,
                    // so no icon is shown.
                    if (dataToImport?.EzlaEmployeeData?.id > 0)
                    {
                        int state = ((rowData.Row as IEzlaData) as IEzlaDisplayInfoExt).IconState;
                        // A state of 1 gives the green tick and 2 the alert icon; 0 and any other
                        // value show nothing.
                        switch (state)
                        {
                            case 0:
                                return null;
                            case 1:
                                return okImg;
                            case 2:
                                return warningImg;
                            default:
                                return null;
                        }
                    }
                }
            }

            return null;
        }
    }
}
