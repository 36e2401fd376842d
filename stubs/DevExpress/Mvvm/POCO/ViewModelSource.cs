// Stands in for DevExpress (DevExpress.Mvvm.POCO): written from the callers in this repository.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Creates view models as instances of a class built at run time from the view model's class:
    /// its virtual properties notify on change and call their On&lt;Property&gt;Changed methods, its
    /// service properties read the service container (see <see cref="POCOTypeBuilder"/>).
    /// </summary>
    public static class ViewModelSource
    {
        /// <summary>
        /// Through the parameterless constructor.
        /// </summary>
        public static T Create<T>() where T : class
        {
            return (T)Invoke(GetPOCOType(typeof(T)).GetConstructor(Type.EmptyTypes), new object[0]);
        }

        /// <summary>
        /// Through the constructor and arguments of <c>() =&gt; new T(args)</c>; the member
        /// assignments of <c>new T(args) { P = v }</c> are made afterwards through the notifying setters.
        /// </summary>
        public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class
        {
            var init = constructorExpression.Body as MemberInitExpression;
            var newExpression = init != null ? init.NewExpression : (NewExpression)constructorExpression.Body;
            Type type = GetPOCOType(newExpression.Type);
            // new T() of a type parameter may carry no constructor: the parameterless one is meant.
            Type[] parameterTypes = newExpression.Constructor?.GetParameters().Select(x => x.ParameterType).ToArray() ?? Type.EmptyTypes;
            object[] arguments = newExpression.Arguments.Select(Evaluate).ToArray();
            var viewModel = (T)Invoke(type.GetConstructor(parameterTypes), arguments);
            if (init != null)
            {
                foreach (MemberAssignment binding in init.Bindings.Cast<MemberAssignment>())
                {
                    object value = Evaluate(binding.Expression);
                    if (binding.Member is PropertyInfo property)
                    {
                        property.SetValue(viewModel, value, null);
                    }
                    else
                    {
                        ((FieldInfo)binding.Member).SetValue(viewModel, value);
                    }
                }
            }
            return viewModel;
        }

        /// <summary>
        /// The built class for a view model class (built once).
        /// </summary>
        public static Type GetPOCOType(Type type)
        {
            return POCOTypeBuilder.GetPOCOType(type);
        }

        private static object Evaluate(Expression expression)
        {
            if (expression is ConstantExpression constant)
            {
                return constant.Value;
            }
            return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile()();
        }

        /// <summary>
        /// Throws what the view model's constructor threw, not the reflection wrapper.
        /// </summary>
        private static object Invoke(ConstructorInfo constructor, object[] arguments)
        {
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
