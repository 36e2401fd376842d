/*
 * Implements IViewNavigator by resolving the currency-rate edit view from a Unity container and
 * passing it the given ids before returning it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace PrilaDex.FK.ManagedExtensions
{
    public class ViewNavigator : IViewNavigator
    {
        private readonly Unity.IUnityContainer _container;

        public ViewNavigator(Unity.IUnityContainer container)
        {
            _container = container;
        }

        public UserControl CreateCurencyRateEditView(IEnumerable<int> ids)
        {
            var view = _container.Resolve<FK.ManagedExtensions.Views.EditCurrencyRateView>();
            // Edit runs before the view is returned, so the caller receives a view that has
            // already been given the ids.
            view.Edit(ids);
            return view;
        }
    }
}
