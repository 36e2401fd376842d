// Stands in for DevExpress (DevExpress.Xpf.Grid.TableView): the grid's table view.
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty BestFitModeProperty = DependencyProperty.Register(
            nameof(BestFitMode), typeof(BestFitMode), typeof(TableView));

        /// <summary>
        /// Never raised in this stub, while DevExpress raises them during row drag and drop.
        /// </summary>
        public event DragRecordOverEventHandler DragRecordOver;

        public event DropRecordEventHandler DropRecord;

        public BestFitMode BestFitMode
        {
            get => (BestFitMode)GetValue(BestFitModeProperty);
            set => SetValue(BestFitModeProperty, value);
        }
    }
}
