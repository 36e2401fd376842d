// Stands in for DevExpress (DevExpress.Xpf.Grid.GridControlBandCollection).
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridControlBandCollection : ObservableCollection<GridControlBand>
    {
        /// <summary>
        /// Empty in this stub, so every change notifies at once; DevExpress holds the notifications
        /// until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
