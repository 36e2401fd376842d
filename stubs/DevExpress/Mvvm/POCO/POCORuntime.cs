// Stands in for DevExpress (DevExpress.Mvvm.POCO): written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// The state of each view model made by <see cref="ViewModelSource"/> (PropertyChanged
    /// handlers, services, commands), kept beside the instance. The built classes call these.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class POCORuntime
    {
        private static readonly ConditionalWeakTable<object, State> states = new ConditionalWeakTable<object, State>();

        public static void AddPropertyChanged(object viewModel, PropertyChangedEventHandler handler)
        {
            State state = Of(viewModel);
            lock (state)
            {
                state.PropertyChanged += handler;
            }
        }

        public static void RemovePropertyChanged(object viewModel, PropertyChangedEventHandler handler)
        {
            State state = Of(viewModel);
            lock (state)
            {
                state.PropertyChanged -= handler;
            }
        }

        /// <summary>
        /// A view model class with its own PropertyChanged raises through its own method.
        /// </summary>
        public static void RaisePropertyChanged(object viewModel, string propertyName)
        {
            MethodInfo ownRaise = POCOTypeBuilder.GetOwnRaiseMethod(viewModel.GetType());
            if (ownRaise != null)
            {
                ownRaise.Invoke(viewModel, new object[] { propertyName });
                return;
            }
            Of(viewModel).PropertyChanged?.Invoke(viewModel, new PropertyChangedEventArgs(propertyName));
        }

        public static IServiceContainer GetServiceContainer(object viewModel)
        {
            State state = Of(viewModel);
            lock (state)
            {
                return state.Services ?? (state.Services = new ServiceContainer());
            }
        }

        public static T GetService<T>(object viewModel, string key) where T : class
        {
            return GetServiceContainer(viewModel).GetService<T>(key);
        }

        /// <summary>
        /// IDataErrorInfo of a property: the messages of its failing validation attributes.
        /// </summary>
        public static string GetError(object viewModel, string propertyName)
        {
            PropertyInfo property = viewModel.GetType().GetProperty(propertyName);
            if (property == null || !property.IsDefined(typeof(ValidationAttribute), true))
            {
                return string.Empty;
            }
            var results = new List<ValidationResult>();
            var context = new ValidationContext(viewModel, null, null) { MemberName = propertyName };
            Validator.TryValidateProperty(property.GetValue(viewModel, null), context, results);
            return string.Join(Environment.NewLine, results.Select(x => x.ErrorMessage));
        }

        /// <summary>
        /// IDataErrorInfo of the whole object: the errors of all its properties.
        /// </summary>
        public static string GetErrors(object viewModel)
        {
            return string.Join(Environment.NewLine, viewModel.GetType().GetProperties()
                .Where(x => x.GetIndexParameters().Length == 0)
                .Select(x => GetError(viewModel, x.Name))
                .Where(x => x.Length > 0));
        }

        internal static T GetCommand<T>(object viewModel, MethodInfo method, Func<T> create) where T : ICommand
        {
            State state = Of(viewModel);
            lock (state)
            {
                if (!state.Commands.TryGetValue(method, out ICommand command))
                {
                    command = create();
                    state.Commands.Add(method, command);
                }
                return (T)command;
            }
        }

        private static State Of(object viewModel)
        {
            return states.GetValue(viewModel, x => new State());
        }

        private class State
        {
            public PropertyChangedEventHandler PropertyChanged;
            public IServiceContainer Services;
            public readonly Dictionary<MethodInfo, ICommand> Commands = new Dictionary<MethodInfo, ICommand>();
        }
    }
}
