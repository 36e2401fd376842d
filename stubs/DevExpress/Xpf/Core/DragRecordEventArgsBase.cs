// Stands in for the outside grid library's DevExpress.Xpf.Core.DragRecordEventArgsBase: rows dragged onto a target row.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public abstract class DragRecordEventArgsBase : RoutedEventArgs
    {
        protected DragRecordEventArgsBase(IDataObject data, object targetRecord)
        {
            Data = data;
            TargetRecord = targetRecord;
        }

        /// <summary>The dragged data; holds a <see cref="RecordDragDropData"/>.</summary>
        public IDataObject Data { get; }

        public object TargetRecord { get; }
    }
}
