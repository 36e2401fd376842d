// Stands in for DevExpress (DevExpress.Xpf.Core.DragRecordOverEventArgs): rows dragged onto a target row.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public delegate void DragRecordOverEventHandler(object sender, DragRecordOverEventArgs e);

    public class DragRecordOverEventArgs : DragRecordEventArgsBase
    {
        public DragRecordOverEventArgs(IDataObject data, object targetRecord)
            : base(data, targetRecord)
        {
        }

        public DragDropEffects Effects { get; set; } = DragDropEffects.Move;
    }
}
