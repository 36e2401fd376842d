/*
 * Backs a dialog that edits the ordered element list of one CustomElementDisplay. The constructor
 * copies the row's elements into an observable collection of ElementDescription items and gives
 * each a computed label. The element, text, insert and remove commands change that collection or
 * its items and set IsEditingMode. Close writes the filtered list back to the row, copies the edit
 * flag into NeedToSave and raises CloseRequest so the caller can shut the window.
 */
using System;
using System.Linq;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using System.Collections.Specialized;

namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels
{
    public class EditCustomElementViewModel
    {
        #region Private member

        /// <summary>
        /// The display being edited; its element list is replaced only in Close.
        /// </summary>
        private CustomElementDisplay row;

        private IUnityContainer container;

        #endregion

        #region Events

        /// <summary>
        /// Zamknij
        /// </summary>
        public event EventHandler CloseRequest;

        #endregion

        #region Public properties

        /// <summary>
        /// Elementy wyświetlane
        /// </summary>
        public virtual ExtendedObservableCollection<IElementDescription> Elements { get; set; }

        /// <summary>
        /// Wybrany element
        /// </summary>
        public virtual IElementDescription SelectedElement { get; set; }

        public bool IsEditingMode { get; set; }
        public bool NeedToSave { get; set; }


        #endregion

        #region Constructors

        public EditCustomElementViewModel(IUnityContainer container, CustomElementDisplay row, EventHandler CloseWindow)
        {
            this.container = container;
            this.row = row;
            this.CloseRequest = CloseWindow;
            Elements = new ExtendedObservableCollection<IElementDescription>();
            var elements = new System.Collections.Generic.List<IElementDescription>();
            foreach (var ee in row?.Elements)
            {
                IElementDescription i = new ElementDescription(ee);
                RedisplayElementName(i);
                elements.Add(i);
            }

            this.Elements.AddRange(elements);
            // An empty list gets one blank placeholder so the grid always has a row to act on;
            // Close filters such blanks out again.
            if (Elements.Count() == 0)
            {
                Elements.Add(new ElementDescription());
            }
            // Subscribed after the initial fill, so loading the existing elements does not count
            // as an edit.
            Elements.CollectionChanged += this.ContentCollectionChanged;

            NeedToSave = false;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Zmiany w zawartości tabeli
        /// </summary>
        public void ContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsEditingMode = true;
        }

        public void AddElement(ElementDescription row)
        {
            IPairElment el = container.Resolve<ICppElementMgr>().ShowWindowChoose(160, 3, false);
            
            if (el != null && el.id_elmentu > 0)
            {
                row.IdElement = el.id_elmentu;
                row.IdAtrybutu = el.id_atrybutu;
                row.IsElement = true;
                RedisplayElementName(row);
            }
            // Set even when the chooser was cancelled. Changing a row's properties raises no
            // CollectionChanged, so each command flags the edit itself.
            IsEditingMode = true;
        }

        public void AddText(ElementDescription row)
        {
            string st = DevExpress.XtraEditors.XtraInputBox.Show("Wprowadź tekst", "", "");
            // Empty or cancelled input leaves the row as it was. Accepted text turns the row into
            // a text row and zeroes both ids.
            if (!string.IsNullOrEmpty(st))
            {
                row.IdElement = 0;
                row.IdAtrybutu = 0;
                row.IsElement = false;
                row.CustomText = st;
                RedisplayElementName(row);
            }
            IsEditingMode = true;
        }

        /// <summary>
        /// Builds the label shown for a row. An element row shows its name, plus "." and the
        /// attribute name when IdAtrybutu is positive and found, wrapped in brackets: names X and Y
        /// give "[X.Y]". A text row shows its CustomText. When no name is found, the label is
        /// empty.
        /// </summary>
        private void RedisplayElementName(IElementDescription row)
        {

            IElementMgr elem = container.Resolve<IElementMgr>();
            string displayRowName = string.Empty;
            string displayElementName = string.Empty;
            if (row.IsElement)
            {
                IElementProperty name = elem.GetElementPropertyById((int)row.IdElement);
                if (name != null)
                {
                    displayElementName += name.name;
                }
                if (row.IdAtrybutu > 0)
                {
                    name = elem.GetElementPropertyById((int)row.IdAtrybutu);
                    if (name != null)
                    {
                        displayElementName += "." + name.name;
                    }
                }
                if (!string.IsNullOrEmpty(displayElementName))
                {
                    if (!string.IsNullOrEmpty(displayRowName))
                        displayRowName += " ";
                    displayRowName += "[" + displayElementName + "]";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(row.CustomText))
                {
                    if (!string.IsNullOrEmpty(displayRowName))
                        displayRowName += " ";
                    displayRowName += row.CustomText;
                }
            }
            row.DisplayName = displayRowName;
        }

        public void AddRow(ElementDescription row)
        {
            int index = this.Elements.IndexOf(row);
            // A row that is not in the list gives index -1, so the blank row goes to the top. The
            // new row becomes the selection.
            this.Elements.Insert(index+1, new ElementDescription());
            SelectedElement = this.Elements[index+1];
            IsEditingMode = true;
        }

        public void RemoveRow(ElementDescription row)
        {
            this.Elements.Remove(row);
            if (Elements.Count() == 0)
            {
                Elements.Add(new ElementDescription());
            }
            IsEditingMode = true;
        }
        /// <summary>
        /// Zamknięcie okna
        /// </summary>
        public void Close()
        {
            // True if any command ran, even when the final list equals the original one.
            NeedToSave = IsEditingMode;
            // Only element rows with a positive IdElement and text rows with non-empty text are
            // kept, so placeholders and unfinished rows are discarded. The row's list is replaced
            // even when NeedToSave is false.
            row.Elements = Elements.Where(x => (x.IsElement && x.IdElement > 0) || (!x.IsElement && !String.IsNullOrEmpty(x.CustomText))).ToList();
            CloseRequest?.Invoke(this, null);
        }

        #endregion
    }
}
