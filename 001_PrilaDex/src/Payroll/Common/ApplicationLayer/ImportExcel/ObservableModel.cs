using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel
{
    /// <summary>
    /// Class for receiving changes on other objects.
    /// 
    /// Needed when data binding is used - this is how UI reacts to change.
    /// </summary>
    public abstract class ObservableModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional read means raising with no subscribers does nothing; a null
            // propertyName is passed through, which bound views treat as all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Propagate change from <paramref name="triggeringModel"/> <paramref name="triggeredProperty"/>
        /// to the current element. 
        /// </summary>
        /// <param name="triggeringModel">
        /// Model that triggers the change. Default is the current object.
        /// </param>
        /// <param name="triggeredProperty">
        /// Property that triggers the change in the current element. Default is any change.
        /// </param>
        /// <param name="changedModel">
        /// This model will be affected by the change. Default is the current object.
        /// </param>
        /// <param name="changedProperty">
        /// This property in <paramref name="changedModel"/> will be changed. Default is any change.
        /// </param>
        public void PropagatePropertyChanged(ObservableModel triggeringModel = null, string triggeredProperty = null, 
            ObservableModel changedModel = null, string changedProperty = null)
        {
            if (triggeringModel == null) triggeringModel = this;
            if (changedModel == null) changedModel = this;

            // Each call adds a new subscription that is never removed, so calling this twice with
            // the same arguments raises the target property twice per change, and the lambda keeps
            // changedModel alive as long as triggeringModel lives.
            triggeringModel.PropertyChanged += (sender, e) =>
            {
                // A null triggeredProperty forwards every change of the triggering model,
                // including changes raised with a null name.
                if ((triggeredProperty == null || e.PropertyName == triggeredProperty) &&
                    !(sender == changedModel && e.PropertyName == changedProperty))
                {
                    // When both models are the same object, the raise of changedProperty re-enters
                    // this handler; that re-entered change is not forwarded again.
                    changedModel.RaisePropertyChanged(changedProperty);
                }
            };
        }

        /// <summary>
        /// Add action handler to the current model. The handler will be ran
        /// on change of the <paramref name="triggerProperty"/> property.
        /// </summary>
        public void AddActionHandler(string triggerProperty, PropertyChangedEventHandler handler)
        {
            // Only an exact name match runs the handler, so a change raised with a null name (all
            // properties) does not trigger it.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == triggerProperty)
                {
                    handler.Invoke(sender, e);
                }
            };
        }

        /// <summary>
        /// Handle change of any property of any element in the <paramref name="collection"/> -
        /// that will raise property triggered property change in current model using 
        /// <paramref name="changedModel"/> and <paramref name="changedProperty"/> parameters.
        /// 
        /// NOTE: This assumes that only this model uses the given collection.
        /// </summary>
        /// <param name="collection">
        /// This collections's change (any property of any element) triggers further action.
        /// </param>
        /// <param name="triggeredProp">
        /// If not null then element property that needs to change for triggering a property change event.
        /// </param>
        /// <param name="changedModel">
        /// Model on which the property will be changed. Default is current model.
        /// </param>
        /// <param name="changedProperty">
        /// Name of the property that needs to be triggered.
        /// </param>
        public void PropagateElementsPropertyChanged(IEnumerable<INotifyPropertyChanged> collection,
            string[] triggeredProp = null, ObservableModel changedModel = null, string changedProperty = null)
        {
            if (changedModel == null) changedModel = this;

            // Only elements present now get the handler; elements added to the collection later
            // are not subscribed by this overload.
            foreach (var element in collection)
            {
                element.PropertyChanged += (sender, e) =>
                {
                    if (triggeredProp == null || triggeredProp.Any(p => p == e.PropertyName))
                    {
                        changedModel.RaisePropertyChanged(changedProperty);
                    }
                };
            }
        }

        /// <summary>
        /// Shortcut method - the same as <see cref="PropagateElementsPropertyChanged"/>, 
        /// but it will also subscribe to the collection's add/remove/change events.
        /// </summary>
        public void PropagateElementsPropertyChanged<T>(ObservableCollection<T> collection,
            string[] triggeredProperties = null, ObservableModel changedModel = null, string changedProperty = null, 
            bool triggerOnCollectionChanged = true)
        {
            if (changedModel == null) changedModel = this;

            PropertyChangedEventHandler elementHandler = (sender, e) =>
            {
                if (triggeredProperties == null || triggeredProperties.Any(p => p == e.PropertyName))
                {
                    changedModel.RaisePropertyChanged(changedProperty);
                }
            };

            foreach (var element in collection)
            {
                // The cast throws InvalidCastException when T does not implement
                // INotifyPropertyChanged.
                var observableElement = (INotifyPropertyChanged)element;

                // The changed model itself is skipped so that its own raise is not fed back into
                // the handler and repeated without end.
                if (observableElement != changedModel)
                {
                    observableElement.PropertyChanged += elementHandler;
                }
            }

            // One shared elementHandler is used for every element so the unsubscribe below removes
            // exactly the delegate that was added.
            collection.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (INotifyPropertyChanged newElement in e.NewItems)
                    {
                        if (changedModel != newElement)
                        {
                            newElement.PropertyChanged += elementHandler;
                        }
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (INotifyPropertyChanged oldElement in e.OldItems)
                    {
                        // "-=" is needed to avoid double subscription -
                        // in special cases when the old element will be added again to the collection.
                        oldElement.PropertyChanged -= elementHandler;
                    }
                }

                // Replace, Move and Reset do not raise here; after Reset the cleared items are not
                // in OldItems, so their handlers stay attached.
                if (triggerOnCollectionChanged &&
                    (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove))
                {
                    changedModel.RaisePropertyChanged(changedProperty);
                }
            };
        }

        /// <summary>
        /// The same as <see cref="PropagateElementsPropertyChanged"/> - but for the add/remove/change collection events,
        /// not property change of its elements.
        /// </summary>
        public void PropagateOnAddRemoveEvent<T>(ObservableCollection<T> collection, 
            ObservableModel changedModel = null, string changedProperty = null)
        {
            if (changedModel == null) changedModel = this;

            collection.CollectionChanged += (sender, e) =>
            {
                if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
                    return;

                // Only the first new or old item is compared, so a multi-item change that contains
                // changedModel further on still raises.
                if (e.NewItems?[0] == changedModel || e.OldItems?[0] == changedModel)
                    return;

                changedModel.RaisePropertyChanged(changedProperty);
            };
        }

        /// <summary>
        /// Add action handler to all elements of a collection - when the property of any element changes,
        /// this will trigger the event handler in the current model.
        /// </summary>
        /// <param name="collection"> All elements of this collection will have added the handler. </param>
        /// <param name="triggeredProperties">
        /// Handler will be triggered when one of those properties is changed.
        /// In addition, handler will be triggered when the collection changes (if <paramref name="triggerOnAddRemove"/> is set to true).
        /// </param>
        /// <param name="triggerOnAddRemove">
        /// If true, the handler will be triggered also whenever the collection changes.
        /// This is needed to recalculate things when e.g. new element is added, or one is removed,
        /// or an element is altered (re-created).
        /// </param>
        public void AddActionHandlerToElements<T>(ObservableCollection<T> collection, string[] triggeredProperties,
            PropertyChangedEventHandler handler, bool triggerOnAddRemove = false)
        {
            PropertyChangedEventHandler elementHandler = (sender, e) =>
            {
                if (triggeredProperties == null || triggeredProperties.Any(p => p == e.PropertyName))
                {
                    handler.Invoke(sender, e);
                }
            };

            foreach (var element in collection)
            {
                // The cast throws InvalidCastException when T does not implement
                // INotifyPropertyChanged.
                var observableElement = (INotifyPropertyChanged)element;

                observableElement.PropertyChanged += elementHandler;
            }

            collection.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (INotifyPropertyChanged newElement in e.NewItems)
                    {
                        newElement.PropertyChanged += elementHandler;
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (INotifyPropertyChanged oldElement in e.OldItems)
                    {
                        oldElement.PropertyChanged -= elementHandler;
                    }
                }

                if (triggerOnAddRemove && (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove))
                {
                    // The handler receives the first trigger property as the name, or null when
                    // triggeredProperties is null; the sender is the collection, not an element.
                    handler.Invoke(sender, new PropertyChangedEventArgs(triggeredProperties?[0]));
                }
            };
        }

        /// <summary>
        /// Just like <see cref="AddActionHandlerToElements"/>, but for the add/remove/change collection events,
        /// not property change of its elements.
        /// </summary>
        public void AddHandlerToAddRemoveEvent<T>(ObservableCollection<T> collection, PropertyChangedEventHandler handler)
        {
            collection.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // A null property name tells the handler that the collection itself changed
                    // rather than one element.
                    handler.Invoke(sender, new PropertyChangedEventArgs(null));
                }
            };
        }
    }
}
