/*
 * Adds drag-and-drop regrouping and keyboard focus tracking to a DevExpress TableView of
 * documents. A dragged document may be dropped onto another document of the same section and
 * employee, and it then takes that target's group and is saved through the bound
 * DocumentsListViewModel. When a navigation key is released, the focused row's employee, group,
 * document and level are pushed to the same view model. GroupColumnLevel tells the behavior which
 * row level counts as a group row.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using System;
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer
{
    public class TableViewDocumentsListBehavior : Behavior<TableView>
    {
        /// <summary>
        /// View model that receives drop updates and focus changes. When it is null, a drop still
        /// changes the document's group in memory, but nothing is saved.
        /// </summary>
        public static readonly DependencyProperty ControlDataContextProperty = DependencyProperty.Register("ControlDataContext", typeof(DocumentsListViewModel), typeof(TableViewDocumentsListBehavior));

        /// <summary>
        /// Row level treated as the group row; it defaults to 0 when not bound.
        /// </summary>
        public static readonly DependencyProperty GroupColumnLevelProperty = DependencyProperty.Register("GroupColumnLevel", typeof(int), typeof(TableViewDocumentsListBehavior));

        public DocumentsListViewModel ControlDataContext
        {
            get
            {
                return (DocumentsListViewModel)base.GetValue(ControlDataContextProperty);
            }

            set
            {
                base.SetValue(ControlDataContextProperty, value);
            }
        }

        public int GroupColumnLevel
        {
            get
            {
                return (int)base.GetValue(GroupColumnLevelProperty);
            }

            set
            {
                base.SetValue(GroupColumnLevelProperty, value);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.DragRecordOver += OnDragRecordOver;
            this.AssociatedObject.DropRecord += OnDropRecord;
            this.AssociatedObject.PreviewKeyUp += OnPreviewKeyUp;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.DragRecordOver -= OnDragRecordOver;
            this.AssociatedObject.DropRecord -= OnDropRecord;
            this.AssociatedObject.PreviewKeyUp -= OnPreviewKeyUp;
            base.OnDetaching();
        }

        private void OnDragRecordOver(object sender, DragRecordOverEventArgs e)
        {
            // Only the first dragged record is checked. A drag without a DocumentExtended record
            // or target is refused.
            var rdd = e.Data.GetData(typeof(RecordDragDropData)) as RecordDragDropData;
            var record = rdd?.Records[0] as DocumentExtended;
            var recordTarget = e.TargetRecord as DocumentExtended;
            if (record == null || recordTarget == null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            // Refuses a target in another section or belonging to another employee. Allowed
            // targets keep the effect the grid chose.
            if (record.Document.DocumentType.SectionId != recordTarget.Document.DocumentType.SectionId
                || record.Document.EmployeeId != recordTarget.Document.EmployeeId)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void OnDropRecord(object sender, DropRecordEventArgs e)
        {
            var rdd = e.Data.GetData(typeof(RecordDragDropData)) as RecordDragDropData;
            var record = rdd?.Records[0] as DocumentExtended;
            var recordTarget = e.TargetRecord as DocumentExtended;
            if (record == null || recordTarget == null)
            {
                return;
            }

            // Repeats the drag checks and also ignores a drop onto a document already in the same
            // group, so nothing is saved needlessly.
            if (record.Document.DocumentType.SectionId != recordTarget.Document.DocumentType.SectionId
                || record.Document.GroupId == recordTarget.Document.GroupId
                || record.Document.EmployeeId != recordTarget.Document.EmployeeId)
            {
                return;
            }

            // Both the id and the Group object are set, so the grouping and the group-date sort
            // see the new group at once.
            record.Document.GroupId = recordTarget.Document.GroupId;
            record.Document.Group = recordTarget.Document.Group;

            // Number is cleared only when UpdateDocument reports success. On failure the new group
            // stays on the in-memory document with its old number.
            if ((ControlDataContext != null) && ControlDataContext.UpdateDocument(record.Document))
            {
                record.Document.Number = string.Empty;
            }
        }

        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only arrow keys, Page Up/Down (Prior/Next), Home and End move the focus, so
                // other keys are ignored.
                if (e.Key != Key.Down
                    && e.Key != Key.Up
                    && e.Key != Key.Right
                    && e.Key != Key.Left
                    && e.Key != Key.Next
                    && e.Key != Key.Prior
                    && e.Key != Key.Home
                    && e.Key != Key.End)
                {
                    return;
                }

                Group chooseGroup = null;
                Employee chooseEmployee = null;
                DocumentExtended documentFromSelectedGroup = null;
                // -1 means no focused row. Because -1 never exceeds a non-negative
                // GroupColumnLevel, the view model's document and level are cleared to null and -1
                // in that case.
                int selectedGroupLevel = -1;

                // The view is taken from the sender's grid rather than from AssociatedObject.
                TableView tableView = (sender as GridViewBase)?.Grid?.View as TableView;

                //Fetching selected record data
                if (tableView?.FocusedRowData != null)
                {
                    RowData focusedRow = tableView.FocusedRowData;
                    if (focusedRow?.Row != null)
                    {
                        documentFromSelectedGroup = focusedRow.Row as DocumentExtended;
                        selectedGroupLevel = focusedRow.Level;
                        if (documentFromSelectedGroup != null)
                        {
                            chooseEmployee = documentFromSelectedGroup?.Document?.Employee;

                            // A group is chosen only when the focused row sits exactly at the
                            // group level. Deeper rows pass just the employee.
                            if (GroupColumnLevel == focusedRow.Level)
                            {//tylkg grupa
                                chooseGroup = documentFromSelectedGroup?.Document?.Group;
                            }
                        }
                    }
                }

                if (ControlDataContext != null)
                {
                    // Group and employee are always sent, even when null, which clears any earlier
                    // choice.
                    ControlDataContext.SetChooseGroup(chooseGroup);
                    ControlDataContext.SetChooseEmployee(chooseEmployee);
                    // The document and level change only at or above the group level. For example,
                    // with GroupColumnLevel 1 and the focus on a level-2 row, the employee is
                    // updated, the group becomes null, and the previously selected document and
                    // level are kept.
                    if (selectedGroupLevel <= GroupColumnLevel)
                    {
                        ControlDataContext.DocumentFromSelectedGroup = documentFromSelectedGroup;
                        ControlDataContext.SelectedGroupLevel = selectedGroupLevel;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
