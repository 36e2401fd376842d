// Stands in for DevExpress (DevExpress.Mvvm.UI): written from the callers in this repository.
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// A service that a view declares among its behaviors: once attached, it registers itself in
    /// the service container of the view's DataContext (a view model made by ViewModelSource).
    /// </summary>
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            base.OnDetaching();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Register(e.NewValue);
        }

        private void Register(object dataContext)
        {
            (dataContext as ISupportServices)?.ServiceContainer.RegisterService(this);
        }
    }
}
