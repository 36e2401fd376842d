/*
 * Handles button clicks in a grid of HR element profile rows. One handler lets the user choose an
 * element and, optionally, an attribute, then writes their ids into the row and shows the combined
 * name in the active editor. The other handler chooses a template for a row and copies it to every
 * visible row with the same parent element id. Both handlers resolve their services from the
 * container field and read and write grid cells by IHrElementProfile property names. The
 * CanIdentyfity cell decides whether template values are copied between rows.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
    using System;
    using System.Windows;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
    using PrilaDex.Payroll.Interfaces.Business;
    using PrilaDex.Payroll.Interfaces.Business.Enums;
    using PrilaDex.Payroll.Interfaces.Cpp;
    using Unity;

    /// <summary>
    /// Interaction logic for EditCreateProfile.xaml
    /// </summary>
    public partial class EditCreateProfile
    {
        /// <summary>
        /// The container
        /// </summary>
        protected IUnityContainer container;

        public event EventHandler CloseRequest;

        /// <summary>
        /// Closes the window.
        /// </summary>
        private void CloseWindow(object sender, EventArgs e)
        {
            // Window.GetWindow finds the window that hosts this control, so the whole window
            // closes, not just the control.
            Window.GetWindow(this).Close();
        }

        private void ButtonEditHRElement(object sender, RoutedEventArgs e)
        {
            // The handler works only while a cell editor is active, because the chosen name is
            // written into that editor.
            var editor = GridArrangements.View.ActiveEditor;

            if (editor == null)
                return;

            var cppElementMgr = container.Resolve<ICppElementMgr>();
            var element = cppElementMgr.ShowWindowChoose(160, 3);

            // Finds the grid row that owns the clicked button by walking up from the sender
            // element.
            var rowHandle = GridArrangements.View.GetRowHandleByTreeElement((DependencyObject)sender);

            // The null check uses ReferenceEquals, so no overloaded == on the element type is
            // called.
            if (!ReferenceEquals(element, null) && element.id_elmentu > 0)
            {
                var elementMgr = (IElementMgrUnsafe)container.Resolve<IElementMgr>();
                var elementProperty = elementMgr.GetElementPropertyById((int)element.id_elmentu);

                if (elementProperty != null)
                {
                    // A pick is accepted for a ValueNotDefinition element, or for a
                    // ValueDefinition element only when an attribute was also chosen; any other
                    // case falls through to the reset at the end.
                    if (elementProperty.ElementType == ElementTypeEnum.ValueNotDefinition ||
                        (elementProperty.ElementType == ElementTypeEnum.ValueDefinition && element.id_atrybutu > 0))
                    {
                        string elementName = elementProperty.name;

                        GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.HRElementParentId),
                            element.id_elmentu);
                        // The child id is cleared first so that an attribute from an earlier pick
                        // does not stay when the new pick has none.
                        GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.HRElementChildId), 0);

                        if (element.id_atrybutu > 0)
                        {
                            GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.HRElementChildId),
                                element.id_atrybutu);

                            // The attribute name is looked up with the same method; if it is
                            // found, the shown name becomes "Element.Attribute", for example
                            // "Salary" and "Bonus" give "Salary.Bonus", otherwise only the element
                            // name is shown.
                            elementProperty = elementMgr.GetElementPropertyById((int)element.id_atrybutu);

                            if (elementProperty != null)
                            {
                                elementName = elementName + "." + elementProperty.name;
                            }

                            // For rows that cannot identify, the template is copied from the first
                            // other visible row with the same parent element id, so rows of one
                            // element share a template; hidden rows are not searched.
                            if (!(bool)GridArrangements.GetCellValue(rowHandle, nameof(IHrElementProfile.CanIdentyfity)))
                            {
                                for (int i = 0; i < GridArrangements.VisibleRowCount; i++)
                                {
                                    int rowH = GridArrangements.GetRowHandleByVisibleIndex(i);

                                    if (rowH != rowHandle && element.id_elmentu ==
                                        (int)GridArrangements.GetCellValue(rowH, nameof(IHrElementProfile.HRElementParentId)))
                                    {
                                        GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternName),
                                            (string)GridArrangements.GetCellValue(rowH, nameof(IHrElementProfile.PatternName)));
                                        GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternId), 
                                            (int)GridArrangements.GetCellValue(rowH, nameof(IHrElementProfile.PatternId)));
                                        break;
                                    }
                                }
                            }  
                        }

                        editor.EditValue = elementName;
                        return;
                    }
                }
            }

            // Reached when nothing is chosen, the element property is not found, or the type rule
            // fails: the editor and all id and template cells of the row are cleared.
            editor.EditValue = "";
            GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.HRElementParentId), 0);
            GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.HRElementChildId), 0);
            GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternName), "");
            GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternId), 0);
        }

        private void ButtonEditPatternName(object sender, RoutedEventArgs e)
        {
            int rowHandle = GridArrangements.View.GetRowHandleByTreeElement((DependencyObject)sender);

            // Template choice is offered only for rows whose CanIdentyfity cell is false; for
            // other rows the click does nothing.
            if (!(bool)GridArrangements.GetCellValue(rowHandle, nameof(IHrElementProfile.CanIdentyfity)))
            {
                var editor = GridArrangements.View.ActiveEditor;

                if (editor == null)
                    return;

                var cppTempateMgr = container.Resolve<ICppTempateMgr>();
                // A result of zero or less means no template was chosen and goes to the clearing
                // branch.
                var templateId = (int)cppTempateMgr.ShowWindowChoose();
                var templateName = "";

                if (templateId > 0)
                {
                    GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternId), templateId);

                    var templateMgr = (ITemplateMgrUnsafe)container.Resolve<ITemplateMgr>();
                    var template = templateMgr.GetTemplate(templateId);

                    // If the template is not found, PatternId keeps the chosen id, but the editor
                    // is not updated and templateName stays empty.
                    if (template != null)
                    {
                        templateName = template.Name;
                        editor.EditValue = templateName;
                    }
                }
                else
                {
                    editor.EditValue = "";
                    GridArrangements.SetCellValue(rowHandle, nameof(IHrElementProfile.PatternId), 0);
                }

                // When the row has an attribute, the template id and name are copied to every
                // visible row with the same parent id, including this row, so a cleared choice
                // clears them all.
                if ((int)GridArrangements.GetCellValue(rowHandle, nameof(IHrElementProfile.HRElementChildId)) > 0)
                {
                    int HRElementParentId =
                        (int)GridArrangements.GetCellValue(rowHandle, nameof(IHrElementProfile.HRElementParentId));

                    for (int i = 0; i < GridArrangements.VisibleRowCount; i++)
                    {
                        int rowH = GridArrangements.GetRowHandleByVisibleIndex(i);

                        if (HRElementParentId ==
                            (int)GridArrangements.GetCellValue(rowH, nameof(IHrElementProfile.HRElementParentId)))
                        {
                            GridArrangements.SetCellValue(rowH, nameof(IHrElementProfile.PatternName), templateName);
                            GridArrangements.SetCellValue(rowH, nameof(IHrElementProfile.PatternId), templateId);
                        }
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Registers this control's help topic with the online help service once the control is
            // loaded.
            container.Resolve<IHelpOnline>().SetHelpID(sender as System.Windows.Controls.UserControl, 139114);
        }
    }
}
