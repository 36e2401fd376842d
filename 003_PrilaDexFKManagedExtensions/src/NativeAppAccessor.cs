/*
 * Two small helpers for driving WPF command state: NativeWindowCommand pairs a window handle with
 * a numeric command id, and NativeWindowCommandUI collects enabled, check and text values and
 * later pushes them into a CanExecute event and, when the command source is a menu item, into that
 * item.
 */
using PrilaDex.Common.Application;
using System;
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.FK.ManagedExtensions
{
    public class NativeWindowCommand
    {
        public IntPtr TargetWindowHandle { get; set; }

        public uint CommandId { get; set; }

        public NativeWindowCommand(nint targetWindowHandle, uint commandId)
        {
            TargetWindowHandle = targetWindowHandle;
            CommandId = commandId;
        }
    }

    public class NativeWindowCommandUI
    {
        bool enabled_;
        uint check_;
        string text_;

        /// <summary>
        /// Only the Enabled setter raises state_changed_. Check and Text set Enabled to true only
        /// while no state has been set yet, so an explicit Enabled = false before them stays, while
        /// one after them overrides their implied true.
        /// </summary>
        bool state_changed_; // one of enabled_, check_, text_ was set
        bool check_changed_; // check_ was set

        public bool Enabled
        {
            get { return enabled_; }
            set
            {
                enabled_ = value;
                state_changed_ = true;
            }
        }

        public uint Check
        {
            get { return check_; }
            set
            {
                if (!state_changed_) Enabled = true;

                // Keeps the low two bits, so values run 0 to 3; for example 5 becomes 1 and 4
                // becomes 0, which Update then shows as unchecked.
                check_ = value & 3;
                check_changed_ = true;
            }
        }

        public string Text
        {
            get { return text_; }
            set
            {
                //	If Text is set, Enable is checked by default.
                if (!state_changed_) Enabled = true;
                text_ = value;
            }
        }

        public bool StateChanged { get { return state_changed_; } }
        public bool CheckChanged { get { return check_changed_; } }
        /// <summary>
        /// Derived from the content, not from the setter: assigning null or an empty string counts
        /// as no change, so Update leaves the menu header as it was.
        /// </summary>
        public bool TextChanged { get { return !string.IsNullOrEmpty(text_); } }

        public void Update(CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Nothing is written to the event unless some state was set; otherwise CanExecute
                // keeps whatever value it already had.
                if (StateChanged)
                {
                    e.CanExecute = Enabled;

                    if (CheckChanged || TextChanged)
                    {
                        var menuItem = e.Source as System.Windows.Controls.MenuItem;

                        if (menuItem != null)
                        {
                            if (CheckChanged)
                            {
                                menuItem.IsCheckable = true;
                                menuItem.IsChecked = Check != 0;
                            }
                            if (TextChanged)
                            {
                                menuItem.Header = Text;
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Any exception while updating the event or menu item is logged as a trace warning
                // and not rethrown to the command handler.
                System.Diagnostics.Trace.TraceWarning(e1.Message);
            }
        }
    }
}
