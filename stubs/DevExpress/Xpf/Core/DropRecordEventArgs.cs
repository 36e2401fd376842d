// Stands in for DevExpress (DevExpress.Xpf.Core.DropRecordEventArgs): rows dragged onto a target row.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public delegate void DropRecordEventHandler(object sender, DropRecordEventArgs e);

    public class DropRecordEventArgs : RoutedEventArgs
    {
        public DropRecordEventArgs(IDataObject data, object targetRecord)
        {
            Data = data;
            TargetRecord = targetRecord;
        }

        /// <summary>The dragged data; holds a <see cref="RecordDragDropData"/>.</summary>
        public IDataObject Data { get; }

        public object TargetRecord { get; }

        public DragDropEffects Effects { get; set; } = DragDropEffects.Move;
    }
}
