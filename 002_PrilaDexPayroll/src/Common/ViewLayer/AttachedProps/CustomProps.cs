/*
 * Declares four attached properties that XAML can set on any DependencyObject: a DictionaryName
 * value, an int id and two header strings. Each one pairs a registered static field with a Get/Set
 * accessor that only reads or writes the value stored on the object it is given, so other code
 * reads a value back through the same accessor.
 */
using PrilaDex.Payroll.Common.ApplicationLayer;
using System.Windows;

namespace PrilaDex.Payroll.Common.ViewLayer.AttachedProps
{
    public class CustomProps : DependencyObject
    {
        /// <summary>
        /// When the property is unset on an element, it reads as default(DictionaryName).
        /// </summary>
        public static readonly DependencyProperty DictNameProperty =
            DependencyProperty.RegisterAttached("DictName", typeof(DictionaryName), typeof(CustomProps), new PropertyMetadata(default(DictionaryName)));
        public static DictionaryName GetDictName(DependencyObject obj)
        {
            // obj must not be null, and the cast relies on the value having the registered
            // DictionaryName type.
            return (DictionaryName)obj.GetValue(DictNameProperty);
        }

        public static void SetDictName(DependencyObject obj, DictionaryName value)
        {
            obj.SetValue(DictNameProperty, value);
        }


        /// <summary>
        /// DictId is an int defaulting to 0, read as an int by EditDictionaryBehavior; its accessors
        /// below read and write this property.
        /// </summary>
        public static readonly DependencyProperty DictIdProperty =
            DependencyProperty.RegisterAttached("DictId", typeof(int), typeof(CustomProps), new PropertyMetadata(0));

        public static int GetDictId(DependencyObject obj)
        {
            return (int)obj.GetValue(DictIdProperty);
        }
        public static void SetDictId(DependencyObject obj, int value)
        {
            obj.SetValue(DictIdProperty, value);
        }


        /// <summary>
        /// No metadata is given, so an element that never set a header reads it back as null.
        /// </summary>
        public static readonly DependencyProperty AttributeHeaderProperty =
            DependencyProperty.RegisterAttached("AttributeHeader", typeof(string), typeof(CustomProps));

        public static string GetAttributeHeader(DependencyObject obj)
        {
            return (string)obj.GetValue(AttributeHeaderProperty);
        }

        public static void SetAttributeHeader(DependencyObject obj, string value)
        {
            obj.SetValue(AttributeHeaderProperty, value);
        }

        /// <summary>
        /// Like AttributeHeader, this reads back as null when unset.
        /// </summary>
        public static readonly DependencyProperty ValueHeaderProperty =
            DependencyProperty.RegisterAttached("ValueHeader", typeof(string), typeof(CustomProps));

        public static string GetValueHeader(DependencyObject obj)
        {
            return (string)obj.GetValue(ValueHeaderProperty);
        }

        public static void SetValueHeader(DependencyObject obj, string value)
        {
            obj.SetValue(ValueHeaderProperty, value);
        }

    }
}
