/*
 * Provides list-editing view models for wizard pages. A list holds the added items and one item
 * under edit. The edited item's AddItem calls back into its list through addItemAction, and the
 * list copies the item into the collection. The copy goes back to the slot it was taken from, or
 * to the end, and the collection is then re-sorted if items give a sort text. The list finally
 * calls OnAddedToCollection. ComponenItemsViewModel mirrors each addition and removal into the
 * parent's multipleComponent, indexed by the component's CompId.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Defs;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Payroll.BusinessLayer.ResourceHelpers;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class ComponenItemsViewModel<T> : ItemsViewModel where T : VmComponentItem, new()
    {
        protected readonly BaseVmAsDictAndDataStorage parentVm;
        protected readonly int compId;

        public ComponenItemsViewModel(int compId, BaseVmAsDictAndDataStorage parentVm)
        {
            this.compId = compId;
            this.parentVm = parentVm;
        }

        public override void OnAddedToCollection(VmItem item)
        {
            // The cast throws if the item is not a T. The item passed in is the copy made by
            // AddItem, so its cloned Component is registered. A fresh blank item then becomes the
            // one under edit, which empties the form.
            var vmItem = (T)item;
            parentVm.multipleComponent[vmItem.Component.CompId].Add(vmItem.Component);
            T newItem = CreateNewItem();
            newItem.Initialize();
            ItemUnderEdit = newItem;
        }

        public override void OnRemovedFromCollection(VmItem item)
        {
            var vmItem = (T)item;
            parentVm.multipleComponent[vmItem.Component.CompId].Remove(vmItem.Component);
        }

        /// <summary>
        /// An item under edit is ensured on every call, but the list is rebuilt only when
        /// reloadValues is true. Rebuilt items take the given component objects without copying
        /// them and do not pass through OnAddedToCollection, so multipleComponent is not touched
        /// here.
        /// </summary>
        public virtual void Initialize(IEnumerable<WizardComponentValue> components, bool reloadValues)
        {
            if (ItemUnderEdit == null)
            {
                T newItem = CreateNewItem();
                newItem.Initialize();
                ItemUnderEdit = newItem;
            }

            if (!reloadValues)
            {
                return;
            }

            AddedItems.Clear();
            foreach (var item in components)
            {
                T newItem = CreateNewItem();
                newItem.Component = item;
                newItem.Initialize();
                AddedItems.Add(newItem);
            }

            // AddedItems was changed in place, so AnyItem is announced explicitly.
            this.RaisePropertyChanged(x => x.AnyItem);
        }

        protected T CreateNewItem()
        {
            // The blank component carries only this page's compId. ViewModelSource.Create builds
            // the DevExpress POCO proxy, so the item's virtual properties raise change
            // notifications.
            WizardComponentValue compVal = new WizardComponentValue { CompId = compId };
            T newItem = ViewModelSource.Create<T>(() => new T());
            newItem.Component = compVal;
            newItem.ParentVm = parentVm;
            return newItem;
        }
    }

    public abstract class VmComponentItem : VmItem
    {
        public BaseVmAsDictAndDataStorage ParentVm;

        public WizardComponentValue Component;

        public abstract VmComponentItem CreateNew();
        public abstract override bool CanAddItem();

        public abstract void Initialize();

        /// <summary>
        /// The copy shares ParentVm but gets its own clone of Component and is re-initialised from
        /// it. This means later edits to the item under edit do not change the added entry.
        /// </summary>
        public override VmItem Copy()
        {
            var res = CreateNew();
            res.ParentVm = ParentVm;
            res.Component = Component.Copy();
            res.Initialize();
            return res;
        }

        /// <summary>
        /// The component stores the raw HR value for the attribute, and the parent resolves it to
        /// the matching dictionary element.
        /// </summary>
        protected DictionaryElement GetHrDataDict(int attrId)
        {
            var hrData = Component.GetHrData(attrId);
            return ParentVm.GetHrDataDict(hrData);
        }

        protected void SetHrDataDict(int attrId, DictionaryElement element)
        {
            Component.SetHrData(attrId, element);
        }
    }

    public abstract class VmItem
    {
        /// <summary>
        /// Set by ItemsViewModel when the item first becomes ItemUnderEdit. Until then AddItem does
        /// nothing.
        /// </summary>
        internal Action addItemAction;

        public abstract bool CanAddItem();
        public void AddItem()
        {
            addItemAction?.Invoke();
        }

        /// <summary>
        /// By default this returns the same instance. An item type that does not override it is
        /// added to the list as the very object that was under edit.
        /// </summary>
        public virtual VmItem Copy()
        {
            return this;
        }

        /// <summary>
        /// Null means the list is not sorted; OrderElements checks only the item under edit.
        /// </summary>
        internal virtual string TextForOrder => null;
    }

    public abstract class ItemsViewModel
    {
        public virtual System.Collections.ObjectModel.ObservableCollection<VmItem> AddedItems { get; set; } = new System.Collections.ObjectModel.ObservableCollection<VmItem>();
        /// <summary>
        /// -1 means that the next added item is appended. EditAddedItem sets it to the edited
        /// item's former position.
        /// </summary>
        private int itemIndex = -1;

        public abstract void OnAddedToCollection(VmItem item);

        private VmItem itemUnderEdit;
        [BindableProperty]
        public virtual VmItem ItemUnderEdit
        {
            get => itemUnderEdit;
            set
            {
                itemUnderEdit = value;
                // The callback is set only once, so an item keeps pointing at the first list that
                // put it under edit.
                if (itemUnderEdit != null && itemUnderEdit.addItemAction == null)
                {
                    itemUnderEdit.addItemAction = AddItem;
                }
            }
        }

        public virtual bool AnyItem => AddedItems.Any();

        public void DeleteItem(VmItem item)
        {
            AddedItems.Remove(item);
            this.RaisePropertyChanged(x => x.AnyItem);
            OnRemovedFromCollection(item);
        }

        /// <summary>
        /// The item leaves the list at once and the removal is reported. If it is re-added, it
        /// returns at its former index: editing the item at index 2 of 5 sets itemIndex to 2, and
        /// AddItem inserts the copy at index 2.
        /// </summary>
        public void EditAddedItem(VmItem item)
        {
            itemIndex = AddedItems.IndexOf(item);
            ItemUnderEdit = item;
            AddedItems.Remove(item);
            this.RaisePropertyChanged(x => x.AnyItem);
            OnRemovedFromCollection(item);
        }


        private void AddItem()
        {
            var itemToAdd = ItemUnderEdit.Copy();
            // Insert accepts indexes from 0 to Count, where Count appends. An index left larger
            // than Count by later deletions falls back to Add.
            if (itemIndex >= 0 && itemIndex <= AddedItems.Count)
            {
                AddedItems.Insert(itemIndex, itemToAdd);
            }
            else
            {
                AddedItems.Add(itemToAdd);
            }

            OrderElements();

            this.RaisePropertyChanged(x => x.AnyItem);
            // Reset so that the next new item is appended.
            itemIndex = -1;
            OnAddedToCollection(itemToAdd);
        }

        /// <summary>
        /// The collection is swapped without OnRemovedFromCollection calls or an AnyItem
        /// notification.
        /// </summary>
        public void Clear()
        {
            AddedItems = new System.Collections.ObjectModel.ObservableCollection<VmItem>();
        }

        public virtual void OnRemovedFromCollection(VmItem item)
        {

        }

        /// <summary>
        /// The item under edit decides whether this list sorts at all. OrderBy is stable, so items
        /// with equal text keep their order. The collection is replaced only when the order
        /// actually changes, which avoids rebinding an unchanged list.
        /// </summary>
        internal void OrderElements()
        {
            if (ItemUnderEdit.TextForOrder == null)
            {
                return;
            }

            var orderedItems = AddedItems.OrderBy(x => x.TextForOrder).ToObservableCollection();
            if (!orderedItems.SequenceEqual(AddedItems))
            {
                AddedItems = orderedItems;
            }
        }
    }
}
