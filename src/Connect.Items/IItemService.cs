using System;
using Connect.Shared.ProtoMessages.Items;

namespace Connect.Items
{
	public interface IItemService
	{
		/// <summary>
		/// The account's item stacks of the given definitions that hold at least one item; emits
		/// once the stacks are restored from the server and again whenever the restored stacks change.
		/// </summary>
		IObservable<ItemStack[]> GetActivatedItems(Guid[] itemDefinitionIds);
	}
}
