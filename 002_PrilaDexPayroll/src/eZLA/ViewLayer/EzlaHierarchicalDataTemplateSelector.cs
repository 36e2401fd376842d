using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace PrilaDex.Payroll.eZLA.ViewLayer
{
    /// <summary>
    ///     Wybór szablonu dla gridu w zależności od typu danych w wierszu
    /// </summary>
    public class EzlaHierarchicalDataTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        ///     Dostaje by selektować template dla wyliczenia pl wyniku importu
        /// </summary>
        public HierarchicalDataTemplate EzlaDataToImportDataTemplate { get; set; }
        /// <summary>
        ///     Dostaje by selektować template dla wyniku importu
        /// </summary>
        public DataTemplate EzlaDataDataTemplate { get; set; }
        /// <summary>
        ///     Dostaje by selektować template dla informacji o e-zwolnieniu
        /// </summary>
        public DataTemplate EzlaDataInfoDataTemplate { get; set; }
        /// <summary>
        ///     Selekcja template na podstawie typu danych w wierszu
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // This assumes the item is always a TreeListRowData, and any other item throws a null
            // reference here.
            object eventNote = (item as TreeListRowData).Row;
            // Either a single object or a collection of that type picks the same template, and the
            // checks run from the top level down.
            if (eventNote is IEzlaDataToImport || eventNote is IEnumerable<IEzlaDataToImport>)
            {
                return EzlaDataToImportDataTemplate;
            }
            else if (eventNote is IEzlaData || eventNote is IEnumerable<IEzlaData>)
            {
                return EzlaDataDataTemplate;
            }
            else if (eventNote is IEventAbsence || eventNote is IEnumerable<IEventAbsence>)
            {
                return EzlaDataInfoDataTemplate;
            }
            else
            {
                // Unknown row types get null, which leaves template choice to the grid default.
                return null;
            }
        }
    }
}
