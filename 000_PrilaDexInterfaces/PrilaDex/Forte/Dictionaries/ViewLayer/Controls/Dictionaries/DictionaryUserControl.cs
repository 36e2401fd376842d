using System;
using System.Windows.Controls;
using Lorvomex.Common.StructTree.Struct;
using Unity;

namespace PrilaDex.Forte.Dictionaries.ViewLayer.Controls.Dictionaries
{
    /// <summary>
    /// The dictionaries module's editor of one dictionary's elements; its Use button hands the
    /// chosen element to the caller.
    /// </summary>
    public class DictionaryUserControl : UserControl
    {
        public DictionaryUserControl(IUnityContainer container, int dictId, int elementId, bool useButtonVisible)
        {
        }

        public event Action<IElement> UseButtonClicked;
    }
}
