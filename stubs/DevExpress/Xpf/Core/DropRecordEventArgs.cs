// Stands in for DevExpress (DevExpress.Xpf.Core.DropRecordEventArgs): rows dragged onto a target row.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public delegate void DropRecordEventHandler(object sender, DropRecordEventArgs e);

    public class DropRecordEventArgs : DragRecordEventArgsBase
    {
        public DropRecordEventArgs(IDataObject data, object targetRecord)
            : base(data, targetRecord)
        {
        }
    }
}
