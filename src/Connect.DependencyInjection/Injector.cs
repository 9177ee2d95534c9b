using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Connect.UnityBridge;
using Zenject;

namespace Connect.DependencyInjection
{
	/// <summary>
	/// The app's container: one instance per type, made on first request. Interfaces and abstract
	/// classes map to their one implementation in the Connect module assemblies. A new instance is
	/// cached before injection, so members that refer back to it (field cycles) resolve; then its
	/// [Inject]/[InjectOptional] fields and properties are set (base classes too) and its [Inject]
	/// methods are called with resolved arguments.
	/// </summary>
	public static class Injector
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly object gate = new object();
		static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

		public static T Resolve<T>() => (T)Resolve(typeof(T), true);

		/// <summary>
		/// Like Resolve, but null when nothing can be made for T (no implementation, no
		/// parameterless constructor).
		/// </summary>
		public static T TryResolve<T>() where T : class => (T)Resolve(typeof(T), false);

		/// <summary>
		/// Every implementation of T in the module assemblies, each the one instance of its type.
		/// </summary>
		public static T[] ResolveAll<T>()
		{
			return Implementations(typeof(T)).Select(type => (T)Resolve(type, true)).ToArray();
		}

		/// <summary>
		/// Makes the instance the one returned for T and for its own type. A null instance is not
		/// registered.
		/// </summary>
		public static void RegisterInstance<T>(T instance)
		{
			if (instance == null)
				return;

			lock (gate)
			{
				instances[typeof(T)] = instance;
				instances[instance.GetType()] = instance;
			}
		}

		static object Resolve(Type type, bool required)
		{
			lock (gate)
			{
				if (instances.TryGetValue(type, out var existing))
					return existing;

				var concrete = type;
				if (type.IsAbstract)
				{
					var candidates = Implementations(type).ToArray();
					if (candidates.Length > 1)
						throw new InvalidOperationException($"Injector: {type} has several implementations: {string.Join(", ", candidates.Select(c => c.FullName))}");
					if (candidates.Length == 0)
						return Missing(type, required, "no implementation in the module assemblies");
					concrete = candidates[0];
					if (instances.TryGetValue(concrete, out existing))
						return instances[type] = existing;
				}

				var constructor = concrete.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (constructor == null || concrete.ContainsGenericParameters)
					return Missing(type, required, "no parameterless constructor");

				object instance;
				try
				{
					instance = constructor.Invoke(null);
				}
				catch (TargetInvocationException e)
				{
					throw new InvalidOperationException($"Injector: constructing {concrete} failed", e.InnerException);
				}

				instances[concrete] = instance;
				instances[type] = instance;
				Inject(instance);
				return instance;
			}
		}

		static object Missing(Type type, bool required, string reason)
		{
			if (required)
				throw new InvalidOperationException($"Injector: cannot resolve {type}: {reason}");
			return null;
		}

		static void Inject(object instance)
		{
			// Base classes first, then the type itself; all members before any [Inject] method.
			var hierarchy = new List<Type>();
			for (var t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
				hierarchy.Insert(0, t);

			foreach (var type in hierarchy)
			{
				foreach (var field in type.GetFields(Members))
				{
					if (Wanted(field, out var required))
						field.SetValue(instance, Resolve(field.FieldType, required));
				}

				foreach (var property in type.GetProperties(Members))
				{
					if (Wanted(property, out var required))
						property.SetValue(instance, Resolve(property.PropertyType, required));
				}
			}

			foreach (var type in hierarchy)
			{
				foreach (var method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute), true)))
				{
					var arguments = method.GetParameters().Select(p => Resolve(p.ParameterType, true)).ToArray();
					try
					{
						method.Invoke(instance, arguments);
					}
					catch (TargetInvocationException e)
					{
						throw new InvalidOperationException($"Injector: {type}.{method.Name} failed", e.InnerException);
					}
				}
			}
		}

		static bool Wanted(MemberInfo member, out bool required)
		{
			required = member.IsDefined(typeof(InjectAttribute), true);
			return required || member.IsDefined(typeof(InjectOptionalAttribute), true);
		}

		static IEnumerable<Type> Implementations(Type type)
		{
			return Assemblies.GetConnectModuleAssemblies()
				.SelectMany(assembly => assembly.GetTypes())
				.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t));
		}
	}
}
