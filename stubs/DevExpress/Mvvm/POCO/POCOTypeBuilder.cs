// Stands in for DevExpress (DevExpress.Mvvm.POCO): written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.DataAnnotations;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Builds (System.Reflection.Emit) the subclass of a view model class that
    /// <see cref="ViewModelSource"/> instantiates:
    /// - the constructors of the class, passing their arguments on;
    /// - each bindable property (virtual auto-property, or [BindableProperty], not
    ///   [BindableProperty(false)]) gets a setter that, when the value changes, calls the base
    ///   setter, raises PropertyChanged and calls On&lt;Property&gt;Changed (or the named method),
    ///   with the old value when that method takes one;
    /// - each virtual get-only property of a service interface ([ServiceProperty] or a type named
    ///   *Service) returns the service from the view model's container;
    /// - INotifyPropertyChanged, ISupportServices and, for [POCOViewModel(ImplementIDataErrorInfo = true)],
    ///   IDataErrorInfo, all through <see cref="POCORuntime"/>.
    /// </summary>
    internal static class POCOTypeBuilder
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, MethodInfo> ownRaiseMethods = new Dictionary<Type, MethodInfo>();
        private static ModuleBuilder module;

        internal static Type GetPOCOType(Type baseType)
        {
            lock (types)
            {
                if (!types.TryGetValue(baseType, out Type type))
                {
                    type = Build(baseType);
                    types.Add(baseType, type);
                }
                return type;
            }
        }

        /// <summary>
        /// The RaisePropertyChanged(string) of a built class whose base has its own PropertyChanged.
        /// </summary>
        internal static MethodInfo GetOwnRaiseMethod(Type pocoType)
        {
            lock (types)
            {
                ownRaiseMethods.TryGetValue(pocoType, out MethodInfo method);
                return method;
            }
        }

        private static Type Build(Type baseType)
        {
            if (module == null)
            {
                module = AppDomain.CurrentDomain
                    .DefineDynamicAssembly(new AssemblyName("DevExpress.Mvvm.POCO.Dynamic"), AssemblyBuilderAccess.Run)
                    .DefineDynamicModule("DevExpress.Mvvm.POCO.Dynamic");
            }
            var interfaces = new List<Type> { typeof(IPOCOViewModel) };
            MethodInfo ownRaise = null;
            if (typeof(INotifyPropertyChanged).IsAssignableFrom(baseType))
            {
                ownRaise = FindMethod(baseType, "RaisePropertyChanged", typeof(string), false)
                    ?? FindMethod(baseType, "OnPropertyChanged", typeof(string), false);
            }
            else
            {
                interfaces.Add(typeof(INotifyPropertyChanged));
            }
            if (!typeof(ISupportServices).IsAssignableFrom(baseType))
            {
                interfaces.Add(typeof(ISupportServices));
            }
            var options = (POCOViewModelAttribute)Attribute.GetCustomAttribute(baseType, typeof(POCOViewModelAttribute), true);
            if (options != null && options.ImplementIDataErrorInfo && !typeof(IDataErrorInfo).IsAssignableFrom(baseType))
            {
                interfaces.Add(typeof(IDataErrorInfo));
            }

            TypeBuilder builder = module.DefineType(baseType.Name.Replace('`', '_') + "_POCO" + types.Count,
                TypeAttributes.Public | TypeAttributes.Class, baseType, interfaces.ToArray());

            foreach (ConstructorInfo constructor in baseType.GetConstructors(Members).Where(IsAccessible))
            {
                Type[] parameters = constructor.GetParameters().Select(x => x.ParameterType).ToArray();
                ILGenerator il = builder.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig,
                    CallingConventions.Standard, parameters).GetILGenerator();
                EmitLoadArguments(il, parameters.Length);
                il.Emit(OpCodes.Call, constructor);
                il.Emit(OpCodes.Ret);
            }

            Type runtime = typeof(POCORuntime);
            if (interfaces.Contains(typeof(INotifyPropertyChanged)))
            {
                EventInfo propertyChanged = typeof(INotifyPropertyChanged).GetEvent("PropertyChanged");
                Implement(builder, propertyChanged.GetAddMethod(), runtime.GetMethod("AddPropertyChanged"));
                Implement(builder, propertyChanged.GetRemoveMethod(), runtime.GetMethod("RemovePropertyChanged"));
            }
            if (interfaces.Contains(typeof(ISupportServices)))
            {
                Implement(builder, typeof(ISupportServices).GetProperty("ServiceContainer").GetGetMethod(), runtime.GetMethod("GetServiceContainer"));
            }
            if (interfaces.Contains(typeof(IDataErrorInfo)))
            {
                Implement(builder, typeof(IDataErrorInfo).GetProperty("Item").GetGetMethod(), runtime.GetMethod("GetError"));
                Implement(builder, typeof(IDataErrorInfo).GetProperty("Error").GetGetMethod(), runtime.GetMethod("GetErrors"));
            }

            // Only properties are overridden. DevExpress's ViewModelSource also gives the built
            // class a command property for each public method, and this builder adds none.
            var done = new HashSet<string>();
            foreach (PropertyInfo property in baseType.GetProperties(Members))
            {
                if (property.GetIndexParameters().Length > 0 || !done.Add(property.Name))
                {
                    continue;
                }
                MethodInfo getter = property.GetGetMethod(true);
                MethodInfo setter = property.GetSetMethod(true);
                if (getter == null || !IsOverridable(getter))
                {
                    continue;
                }
                if (setter == null)
                {
                    var service = (ServicePropertyAttribute)Attribute.GetCustomAttribute(property, typeof(ServicePropertyAttribute), true);
                    if (property.PropertyType.IsInterface && (service != null || property.PropertyType.Name.EndsWith("Service")))
                    {
                        EmitServiceGetter(builder, getter, service?.Key);
                    }
                }
                else if (IsOverridable(setter) && IsBindable(property, getter))
                {
                    EmitSetter(builder, baseType, property, getter, setter);
                }
            }

            Type type = builder.CreateType();
            if (ownRaise != null)
            {
                ownRaiseMethods.Add(type, ownRaise);
            }
            return type;
        }

        private static bool IsBindable(PropertyInfo property, MethodInfo getter)
        {
            var bindable = (BindablePropertyAttribute)Attribute.GetCustomAttribute(property, typeof(BindablePropertyAttribute), true);
            return bindable != null ? bindable.IsBindable : getter.IsDefined(typeof(CompilerGeneratedAttribute), false);
        }

        /// <summary>
        /// set { T old = base.P; if (Equals(old, value)) return; base.P = value; Raise("P"); OnPChanged([old]); }
        /// </summary>
        private static void EmitSetter(TypeBuilder builder, Type baseType, PropertyInfo property, MethodInfo getter, MethodInfo setter)
        {
            Type type = property.PropertyType;
            var bindable = (BindablePropertyAttribute)Attribute.GetCustomAttribute(property, typeof(BindablePropertyAttribute), true);
            // Only the after-change callback is looked up. DevExpress also calls an
            // On<Property>Changing method, or the one named by OnPropertyChangingMethodName,
            // before the base setter runs; this setter never does.
            string callbackName = bindable?.OnPropertyChangedMethodName ?? "On" + property.Name + "Changed";
            MethodInfo callback = FindMethod(baseType, callbackName, type, true);
            if (callback == null && bindable?.OnPropertyChangedMethodName != null)
            {
                throw new InvalidOperationException("No method " + callbackName + " for " + property.DeclaringType + "." + property.Name);
            }

            MethodBuilder method = builder.DefineMethod(setter.Name, Override(setter), null, new[] { type });
            ILGenerator il = method.GetILGenerator();
            LocalBuilder old = il.DeclareLocal(type);
            Label changed = il.DefineLabel();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, getter);
            il.Emit(OpCodes.Stloc, old);
            Type comparer = typeof(EqualityComparer<>).MakeGenericType(type);
            il.Emit(OpCodes.Call, comparer.GetProperty("Default").GetGetMethod());
            il.Emit(OpCodes.Ldloc, old);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Callvirt, comparer.GetMethod("Equals", new[] { type, type }));
            il.Emit(OpCodes.Brfalse, changed);
            il.Emit(OpCodes.Ret);
            il.MarkLabel(changed);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Call, setter);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, typeof(POCORuntime).GetMethod("RaisePropertyChanged"));
            if (callback != null)
            {
                il.Emit(OpCodes.Ldarg_0);
                if (callback.GetParameters().Length == 1)
                {
                    il.Emit(OpCodes.Ldloc, old);
                }
                il.Emit(callback.IsVirtual ? OpCodes.Callvirt : OpCodes.Call, callback);
                if (callback.ReturnType != typeof(void))
                {
                    il.Emit(OpCodes.Pop);
                }
            }
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// get { return POCORuntime.GetService&lt;T&gt;(this, key); }
        /// </summary>
        private static void EmitServiceGetter(TypeBuilder builder, MethodInfo getter, string key)
        {
            MethodBuilder method = builder.DefineMethod(getter.Name, Override(getter), getter.ReturnType, Type.EmptyTypes);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            if (key == null)
            {
                il.Emit(OpCodes.Ldnull);
            }
            else
            {
                il.Emit(OpCodes.Ldstr, key);
            }
            il.Emit(OpCodes.Call, typeof(POCORuntime).GetMethod("GetService").MakeGenericMethod(getter.ReturnType));
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// An explicit interface method that passes this and its arguments to a POCORuntime method.
        /// </summary>
        private static void Implement(TypeBuilder builder, MethodInfo interfaceMethod, MethodInfo target)
        {
            Type[] parameters = interfaceMethod.GetParameters().Select(x => x.ParameterType).ToArray();
            MethodBuilder method = builder.DefineMethod(interfaceMethod.DeclaringType.FullName + "." + interfaceMethod.Name,
                MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig
                | MethodAttributes.NewSlot | MethodAttributes.SpecialName, interfaceMethod.ReturnType, parameters);
            ILGenerator il = method.GetILGenerator();
            EmitLoadArguments(il, parameters.Length);
            il.Emit(OpCodes.Call, target);
            il.Emit(OpCodes.Ret);
            builder.DefineMethodOverride(method, interfaceMethod);
        }

        private static void EmitLoadArguments(ILGenerator il, int count)
        {
            il.Emit(OpCodes.Ldarg_0);
            for (short i = 1; i <= count; i++)
            {
                il.Emit(OpCodes.Ldarg, i);
            }
        }

        /// <summary>
        /// A method callable from the subclass named <paramref name="name"/>, taking nothing or one
        /// argument of <paramref name="argument"/> (only one argument when <paramref name="optional"/> is false).
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, Type argument, bool optional)
        {
            foreach (MethodInfo method in type.GetMember(name, MemberTypes.Method, Members).Cast<MethodInfo>())
            {
                if (!IsAccessible(method) || method.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if ((optional && parameters.Length == 0) || (parameters.Length == 1 && parameters[0].ParameterType == argument))
                {
                    return method;
                }
            }
            return null;
        }

        private static MethodAttributes Override(MethodInfo method)
        {
            // protected internal is overridden as protected from this other assembly.
            MethodAttributes access = method.IsPublic ? MethodAttributes.Public : MethodAttributes.Family;
            return access | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
        }

        private static bool IsOverridable(MethodInfo method)
        {
            return method.IsVirtual && !method.IsFinal && !method.IsAbstract && IsAccessible(method);
        }

        private static bool IsAccessible(MethodBase method)
        {
            return method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly;
        }
    }
}
