// Stands in for DevExpress (DevExpress.Mvvm.POCO): written from the callers in this repository.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// What a view model made by <see cref="ViewModelSource"/> can do on itself.
    /// </summary>
    public static class POCOViewModelExtensions
    {
        /// <summary>
        /// Raises PropertyChanged for the property the expression reads (<c>x =&gt; x.P</c>).
        /// </summary>
        public static void RaisePropertyChanged<T, TProperty>(this T viewModel, Expression<Func<T, TProperty>> propertyExpression)
        {
            Expression body = propertyExpression.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            POCORuntime.RaisePropertyChanged(CheckPOCO(viewModel), ((MemberExpression)body).Member.Name);
        }

        /// <summary>
        /// Raises PropertyChanged with an empty name: every property may have changed.
        /// </summary>
        public static void RaisePropertiesChanged<T>(this T viewModel)
        {
            POCORuntime.RaisePropertyChanged(CheckPOCO(viewModel), string.Empty);
        }

        public static T GetService<T>(this object viewModel) where T : class
        {
            return ((ISupportServices)CheckPOCO(viewModel)).ServiceContainer.GetService<T>();
        }

        public static T GetService<T>(this object viewModel, string key) where T : class
        {
            return ((ISupportServices)CheckPOCO(viewModel)).ServiceContainer.GetService<T>(key);
        }

        /// <summary>
        /// The view model's command for an asynchronous method (<c>x =&gt; x.Method()</c>); the same
        /// command every time for the same view model and method.
        /// </summary>
        public static AsyncCommand GetAsyncCommand<T>(this T viewModel, Expression<Func<T, Task>> methodExpression)
        {
            MethodInfo method = ((MethodCallExpression)methodExpression.Body).Method;
            object target = CheckPOCO(viewModel);
            return POCORuntime.GetCommand(target, method, () => new AsyncCommand(() => (Task)Invoke(method, target)));
        }

        private static object Invoke(MethodInfo method, object target)
        {
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static object CheckPOCO(object viewModel)
        {
            if (!(viewModel is IPOCOViewModel))
            {
                throw new InvalidOperationException("The object was not created through ViewModelSource: " + viewModel?.GetType());
            }
            return viewModel;
        }
    }
}
