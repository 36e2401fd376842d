/*
 * A ContentControl that holds a header element, two data templates for display and editing, and a
 * CanEditItem flag as dependency properties, so a style or template can bind to them. The class
 * has no logic of its own, and nothing here switches between the two templates.
 */
using System.Windows;

namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard {
    public class WizardEditableItems : System.Windows.Controls.ContentControl {

        /// <summary>
        /// This holds a FrameworkElement instance rather than a template, and WPF lets an element
        /// have only one visual parent at a time.
        /// </summary>
        public static readonly DependencyProperty ItemsHeaderProperty = DependencyProperty.Register("ItemsHeader", typeof(FrameworkElement), typeof(WizardEditableItems));

        public FrameworkElement ItemsHeader {
            get { return (FrameworkElement)GetValue(ItemsHeaderProperty); }
            set { SetValue(ItemsHeaderProperty, value); }
        }

        public static readonly DependencyProperty EditItemTemplateProperty = DependencyProperty.Register("EditItemTemplate", typeof(DataTemplate), typeof(WizardEditableItems));

        public DataTemplate EditItemTemplate {
            get { return (DataTemplate)GetValue(EditItemTemplateProperty); }
            set { SetValue(EditItemTemplateProperty, value); }
        }

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(WizardEditableItems));

        public DataTemplate ItemTemplate {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// No metadata is given, so this defaults to false and editing stays off until it is set.
        /// </summary>
        public static readonly DependencyProperty CanEditItemProperty = DependencyProperty.Register("CanEditItem", typeof(bool), typeof(WizardEditableItems));

        public bool CanEditItem {
            get { return (bool)GetValue(CanEditItemProperty); }
            set { SetValue(CanEditItemProperty, value); }
        }
    }

}
