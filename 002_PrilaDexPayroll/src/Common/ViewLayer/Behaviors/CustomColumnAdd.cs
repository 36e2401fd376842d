/*
 * Attaches to a DevExpress grid and adds columns at runtime from a list of ColumnDefinition items.
 * Each definition becomes a column bound two-way to the row's CustomElement indexer at its
 * position in the list, with an optional numeric mask. The column goes straight into the grid or
 * into a band that is matched or created by name. Added columns and bands are tracked, so each
 * rebuild first removes what the previous run added. A rebuild happens on grid initialization or
 * when the list property is replaced.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class CustomColumnAdd : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Initialized += Initialized;
            AssociatedObject.Unloaded += Unloaded;
        }

        private void Unloaded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Initialized -= Initialized;
            AssociatedObject.Unloaded -= Unloaded;
        }

        /// <summary>
        /// Only columns and bands created here are recorded, so removal leaves alone any columns or
        /// bands defined elsewhere on the grid.
        /// </summary>
        private readonly List<GridColumn> addedColumns = new List<GridColumn>();
        private readonly List<GridControlBand> addedBands = new List<GridControlBand>();

        private void RemoveAddedColumns(GridControl gridControl)
        {
            // An added column may sit in the grid's Columns or inside a band, so it is removed
            // from both; bands created here are dropped after that.
            foreach (GridColumn column in addedColumns)
            {
                gridControl.Columns.Remove(column);
                foreach (GridControlBand band in gridControl.Bands)
                {
                    band.Columns.Remove(column);
                }
            }
            foreach (GridControlBand band in addedBands)
            {
                gridControl.Bands.Remove(band);
            }
            addedColumns.Clear();
            addedBands.Clear();
        }

        protected void Initialized(object sender, EventArgs e)
        {
            // Runs on the Initialized event and again whenever ListNewColumnHeader changes. It
            // adds nothing for a null or empty list, and does nothing when the sender is not exactly a
            // GridControl; a subclass is rejected too.
            if (sender != null && sender.GetType() == typeof(GridControl))
            {
                RemoveAddedColumns((GridControl)sender);
            }
            if (ListNewColumnHeader?.Count > 0 && sender != null && sender.GetType() == typeof(GridControl))
            {
                GridControl gridControl = (GridControl)sender;

                // Computed once, after earlier added bands were removed, so it reflects only the
                // grid's own bands; a grid without bands gets every new column in Columns even
                // when BandName is set.
                Boolean IsBand = gridControl.Bands.Count > 0;
                int indexer = 0;
                // Batches the collection changes so the grid refreshes once after the loop instead
                // of once per column.
                this.AssociatedObject.Bands.BeginUpdate();
                this.AssociatedObject.Columns.BeginUpdate();
                foreach (ColumnDefinition headerPropoerty in ListNewColumnHeader)
                {
                    GridColumn gridColumn = new GridColumn();
                    // The list position becomes the index: three definitions bind to
                    // CustomElement[0], CustomElement[1] and CustomElement[2], and TwoWay lets
                    // edits write back.
                    Binding bindingObject = new Binding(string.Format("{0}[{1}]", "CustomElement", indexer.ToString())) { Mode = BindingMode.TwoWay};
                    gridColumn.Header = string.IsNullOrEmpty(headerPropoerty.HeaderName) ? string.Empty : headerPropoerty.HeaderName;
                    gridColumn.Binding = bindingObject;
                    gridColumn.FilterPopupMode = FilterPopupMode.CheckedList;
                    gridColumn.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                    gridColumn.AllowBestFit = DevExpress.Utils.DefaultBoolean.True;
                    if (headerPropoerty.Precision.HasValue)
                    {
                        DevExpress.Xpf.Editors.Settings.TextEditSettings edit = new DevExpress.Xpf.Editors.Settings.TextEditSettings();
                        edit.MaskType = DevExpress.Xpf.Editors.MaskType.Numeric;
                        // A Precision of 2 gives the mask N2, a numeric format with two decimals,
                        // which is also used for display.
                        edit.Mask = $"N{headerPropoerty.Precision.ToString()}";
                        edit.MaskUseAsDisplayFormat = true;
                        gridColumn.EditSettings = edit;
                    }

                    if (!IsBand || string.IsNullOrEmpty(headerPropoerty.BandName))
                    {
                        gridControl.Columns.Add(gridColumn);
                    }
                    else
                    {
                        // Band names match the header text ignoring case, so a band titled Sums
                        // takes a column whose BandName is sums; bands created earlier in this
                        // loop are found too.
                        var existingBand = gridControl.Bands.FirstOrDefault(x => string.Equals(x.Header?.ToString(), headerPropoerty.BandName, StringComparison.InvariantCultureIgnoreCase));
                        if (existingBand is Object)
                        {
                            existingBand.Columns.Add(gridColumn);
                        }
                        else
                        {
                            GridControlBand gridBand = new GridControlBand();
                            gridBand.Header = headerPropoerty.BandName;
                            gridBand.Columns.Add(gridColumn);
                            gridBand.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                            // The style goes only on bands created here, and only when one is set.
                            if (BandHeaderCellStyle is object)
                            {
                                gridBand.HeaderStyle = BandHeaderCellStyle;
                            }
                            gridControl.Bands.Add(gridBand);
                            // Only new bands are tracked; an existing band stays and loses just
                            // its added columns on the next rebuild.
                            addedBands.Add(gridBand);
                        }
                    }
                    addedColumns.Add(gridColumn);
                    indexer++;
                }
                this.AssociatedObject.Columns.EndUpdate();
                this.AssociatedObject.Bands.EndUpdate();
            }
        }

        public static readonly DependencyProperty BandHeaderCellStyleProperty = DependencyProperty.Register("BandHeaderCellStyle", typeof(Style), typeof(CustomColumnAdd));
        public Style BandHeaderCellStyle
        {
            get { return (Style)GetValue(BandHeaderCellStyleProperty); }
            set { SetValue(BandHeaderCellStyleProperty, value); }
        }

        /// <summary>
        /// The callback runs when a different list instance is assigned; changing items inside the
        /// same list does not raise it.
        /// </summary>
        public static readonly DependencyProperty ListNewColumnHeaderProperty = DependencyProperty.Register("ListNewColumnHeader", typeof(List<ColumnDefinition>), typeof(CustomColumnAdd), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemsChanged)));

        public List<ColumnDefinition> ListNewColumnHeader
        {
            get { return (List<ColumnDefinition>)GetValue(ListNewColumnHeaderProperty); }
            set { SetValue(ListNewColumnHeaderProperty, value); }
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomColumnAdd customColumnAdd = d as CustomColumnAdd;
            if (customColumnAdd is object)
            {
                // Rebuilds against the attached grid; before attachment AssociatedObject is null,
                // so Initialized does nothing.
                customColumnAdd.Initialized(customColumnAdd.AssociatedObject, new EventArgs());
            }
        }
    }
}
