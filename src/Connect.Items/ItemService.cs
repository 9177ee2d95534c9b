using System;
using System.Linq;
using Connect.Logging;
using Connect.Networking;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Items;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;

namespace Connect.Items
{
	/// <summary>
	/// The item stacks of the account whose session the app holds (ServerSession): the server
	/// answers RestoreItemsRequest for that session's account. Restored each time the server becomes
	/// reachable with a session, and when the session changes or is activated.
	/// </summary>
	public class ItemService : IItemService
	{
		// Null until the first restore answered.
		private readonly ReactiveProperty<ItemStack[]> _itemStacks = new ReactiveProperty<ItemStack[]>();

		public ItemService()
		{
			NetworkStatus.IsServerReachable
				.CombineLatest(ServerSession.Changes, (reachable, session) => reachable && session != null)
				.WhereTrue()
				.Subscribe(_ => Restore());
		}

		public IObservable<ItemStack[]> GetActivatedItems(Guid[] itemDefinitionIds) =>
			_itemStacks.WhereNotNull().Select(stacks => stacks
				.Where(stack => stack.Count > 0 && itemDefinitionIds.Contains(stack.ItemDefinitionId.ToGuid()))
				.ToArray());

		private void Restore()
		{
			Remoting.Call<RestoreItemsResponse>(new RestoreItemsRequest()).Subscribe(response =>
			{
				var stacks = response.ItemStacks.ToArray();
				// An answer equal to the last one is not passed on.
				if (_itemStacks.Value == null || !_itemStacks.Value.SequenceEqual(stacks))
					_itemStacks.Value = stacks;
			}, error => Log.Warning("Restoring the items failed: {error}", error.Message));
		}
	}
}
