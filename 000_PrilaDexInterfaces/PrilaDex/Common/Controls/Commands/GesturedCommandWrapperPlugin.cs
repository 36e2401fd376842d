/*
 * Wraps a routed command as a plugin that also carries a key gesture and two predicates, for
 * visibility and context-menu placement, kept as functions so their answer is worked out anew on
 * each call.
 */
using System;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Commands
{
    /// <summary>
    /// A command plugin that is also run by a key gesture in the view.
    /// </summary>
    public class GesturedCommandWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        /// <summary>
        /// Without predicates, both default to functions that always return true.
        /// </summary>
        public GesturedCommandWrapperPlugin(RoutedUICommand command, KeyGesture gesture)
            : this(command, () => true, () => true, gesture)
        {
        }

        public GesturedCommandWrapperPlugin(RoutedUICommand command, Func<bool> isVisible, Func<bool> isInContextMenu, KeyGesture gesture)
            : base(command)
        {
            IsVisible = isVisible;
            IsInContextMenu = isInContextMenu;
            Gesture = gesture;
        }

        public Func<bool> IsVisible { get; }

        public Func<bool> IsInContextMenu { get; }

        public KeyGesture Gesture { get; }
    }
}
