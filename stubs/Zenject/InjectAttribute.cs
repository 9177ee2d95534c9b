// Stand-in for Zenject's InjectAttribute (Zenject is not used; Connect.DependencyInjection.Injector reads it).
using System;

namespace Zenject
{
	/// <summary>The member is set (or the method called) by the injector; it must be resolvable.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public class InjectAttribute : Attribute
	{
	}
}
