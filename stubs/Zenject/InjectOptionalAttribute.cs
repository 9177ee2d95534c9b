// Stand-in for Zenject's InjectOptionalAttribute (Zenject is not used; Connect.DependencyInjection.Injector reads it).
using System;

namespace Zenject
{
	/// <summary>The member is set by the injector when something resolves, else left as it is.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class InjectOptionalAttribute : Attribute
	{
	}
}
