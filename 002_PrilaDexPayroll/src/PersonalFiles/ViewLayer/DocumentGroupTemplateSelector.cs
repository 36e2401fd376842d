/*
 * Picks the DataTemplate for a grid group row header by inspecting the group's column name and the
 * DocumentExtended behind the row. Rows in "GroupColumn" with no group id get one of two empty
 * templates, rows in "NameColumn" get the employee template, and anything else falls back to the
 * main template.
 */
using DevExpress.Xpf.Grid;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer
{
    public sealed class DocumentGroupTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MainTemplate { get; set; }

        public DataTemplate EmptyTemplate { get; set; }

        public DataTemplate EmptyTemplateWithWarning { get; set; }

        public DataTemplate EmployeeTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var gridGroupValueData = item as GridGroupValueData;

            var documentExtended = gridGroupValueData?.RowData?.Row as DocumentExtended;

            // The column name test is case-sensitive. If the row is not a DocumentExtended, the
            // null-conditional chain yields null, so such rows also take the empty branch.
            if (gridGroupValueData?.Column?.Name?.Equals("GroupColumn") == true && documentExtended?.Document.GroupId == null)
            {
                // ToUpper makes the section check case-insensitive, so "d" also gets the warning
                // template.
                if(documentExtended?.Document.DocumentType?.Section?.Name?.ToUpper() == "D")
                {
                    return EmptyTemplateWithWarning;
                }

                return EmptyTemplate;
            }
            else if(gridGroupValueData?.Column?.Name?.Equals("NameColumn") == true)
            {
                return EmployeeTemplate;
            }

            return MainTemplate;
        }
    }
}
