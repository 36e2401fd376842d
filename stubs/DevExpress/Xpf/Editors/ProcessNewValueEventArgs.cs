// Stands in for DevExpress (DevExpress.Xpf.Editors.ProcessNewValueEventArgs): carries text typed into a
// lookup editor that matches none of its items.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; }
    }
}
