/*
 * Adds an add-new button to a DevExpress lookup editor tied to a dictionary and opens a dictionary
 * editing dialog from it. When the popup opens, the dictionary name and id are read from attached
 * properties on the editor, and the Unity container and refresh service are resolved lazily. The
 * button shows only for volatile dictionaries or a nonzero id. Pressing it shows a dictionary
 * control that is built once and reused. Choosing an element refreshes the dictionary and selects
 * the matching item; if no choice refreshed it, the refresh happens when the control unloads.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Forte.Dictionaries.ViewLayer.Controls.Dictionaries;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ViewLayer.AttachedProps;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class EditDictionaryBehavior : Behavior<LookUpEditBase>
    {
        private DictionaryUserControl control;
        private IUnityContainer container;
        private IShellNavigator shellNavigator;
        /// <summary>
        /// Set when a selection has already refreshed the dictionary, so the unload handler skips a
        /// second refresh; it is reset on every unload.
        /// </summary>
        private bool isRefreshed;
        private DictionaryName dictName;
        private int dictId;
        private IDictionaryRefreshable refresableDict;

        public EditDictionaryBehavior()
        { }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.ProcessNewValue += EditDictionary_ProcessNewValue;
            AssociatedObject.PopupOpening += AssociatedObject_PopupOpening;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.ProcessNewValue -= EditDictionary_ProcessNewValue;
            AssociatedObject.PopupOpening -= AssociatedObject_PopupOpening;

            if (control != null)
            {
                control.UseButtonClicked -= EditDictionary_UseButtonClicked;
                control.Unloaded -= EditDictionary_Unloaded;
            }
        }

        private void AssociatedObject_PopupOpening(object sender, OpenPopupEventArgs e)
        {
            dictName = (DictionaryName)AssociatedObject.GetValue(CustomProps.DictNameProperty);
            dictId = (int)AssociatedObject.GetValue(CustomProps.DictIdProperty);

            // The short-circuit keeps BrakSłownika out of the NameToGuid lookup; any other name
            // must be a key there.
            bool dictIsVolatile = dictName != DictionaryName.BrakSłownika && KipDictionaryDbStorage.NameToGuid[dictName].Type == DictType.Volatile;
            bool dictHasId = dictId != 0;
            bool addButtonNeeded = dictIsVolatile || dictHasId;

            if(!addButtonNeeded)
            {
                AssociatedObject.AddNewButtonPlacement = EditorPlacement.None;
                return;
            }

            container = container ?? FServiceLocator.GetInstance<IUnityContainer>();
            refresableDict = refresableDict ?? ResolveTypeFromContainer<IDictionaryRefreshable>();

            // Even when the dictionary qualifies, the button stays hidden if no IUnityContainer
            // could be obtained.
            AssociatedObject.AddNewButtonPlacement = (addButtonNeeded && container is object) ? EditorPlacement.EditBox : EditorPlacement.None;
        }

        private void EditDictionary_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            // The control is created only on first use and then reused, so it keeps the dictionary
            // id it was built with.
            control = control ?? CreateDictionaryControl();
            shellNavigator = shellNavigator ?? ResolveTypeFromContainer<IShellNavigator>();
            shellNavigator?.ShowDialog(control, "Elementy", WindowLayoutType.Grid);
        }

        private void EditDictionary_UseButtonClicked(IElement element)
        {
            if(refresableDict is object)
            {
                // A positive id is refreshed by id; otherwise the dictionary is refreshed by name.
                if(dictId > 0)
                {
                    refresableDict.RefreshDictionaryById(dictId);
                }
                else
                {
                    refresableDict.RefreshDictionary(dictName);
                }

                isRefreshed = true;
            }

            ObservableCollection<DictionaryElement> coll = AssociatedObject.ItemsSource as ObservableCollection<DictionaryElement>;
            // Selects the item whose ValueId equals the chosen element's integer id, or sets null
            // when none matches or the source is not an ObservableCollection of DictionaryElement.
            AssociatedObject.SelectedItem = coll?.FirstOrDefault(x => x.ValueId == element.Id.IntId);
        }

        private void EditDictionary_Unloaded(object sender, RoutedEventArgs e)
        {
            // Refreshes only if a selection did not already do so, so each dialog session
            // refreshes at most once whether or not an element was picked.
            if(!isRefreshed && refresableDict is object)
            {
                if(dictId > 0)
                {
                    refresableDict.RefreshDictionaryById(dictId); 
                }
                else
                {
                    refresableDict.RefreshDictionary(dictName);
                }
            }

            isRefreshed = false;
        }

        private T ResolveTypeFromContainer<T>() where T: class
        {
            // Returns null rather than throwing when there is no container or the type is not
            // registered in it.
            if(container is null || !container.IsRegistered<T>())
            {
                return default(T);
            }

            return container.Resolve<T>();
        }

        private DictionaryUserControl CreateDictionaryControl()
        {
            // An id set on the editor wins; otherwise the id is looked up from the main GUID
            // registered for the dictionary name.
            int dictId = this.dictId > 0 ? this.dictId : GetDictId(dictName);
            control = new DictionaryUserControl(container, dictId, 0, true);
            control.UseButtonClicked += EditDictionary_UseButtonClicked;
            control.Unloaded += EditDictionary_Unloaded;
            return control;
        }

        private int GetDictId(DictionaryName dictName)
        {
            FDicts.GetDictionaryIdFromGuid(new Guid(KipDictionaryDbStorage.NameToGuid[dictName].MainId), out int dictId);
            return dictId;
        }
    }
}
