// Stands in for DevExpress (DevExpress.Xpf.Core.RecordDragDropData): the rows being dragged.
namespace DevExpress.Xpf.Core
{
    public class RecordDragDropData
    {
        public RecordDragDropData(object[] records)
        {
            Records = records;
        }

        public object[] Records { get; }
    }
}
