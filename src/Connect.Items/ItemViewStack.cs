using System;
using System.Collections.Generic;
using System.Linq;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Items;
using UniRx;

namespace Connect.Items
{
	/// <summary>
	/// A view stack that shows the view model of an item the account owns: of the items added, the
	/// first one owned. Empty while none is owned.
	/// </summary>
	public class ItemViewStack : ViewStack
	{
		private readonly List<KeyValuePair<Guid, Func<ItemStack, ViewModel>>> _items = new List<KeyValuePair<Guid, Func<ItemStack, ViewModel>>>();

		public ItemViewStack(string name) : base(name)
		{
		}

		public void AddItem(Guid itemDefinitionId, Func<ItemStack, ViewModel> factory)
		{
			_items.Add(new KeyValuePair<Guid, Func<ItemStack, ViewModel>>(itemDefinitionId, factory));
		}

		/// <summary>
		/// Follows the owned items from now on. Subclasses call it from their constructor, before the
		/// injector has set anything, so the item service is resolved here.
		/// </summary>
		public void Start()
		{
			Injector.Resolve<IItemService>().GetActivatedItems(_items.Select(item => item.Key).ToArray()).Subscribe(Show);
		}

		private void Show(ItemStack[] owned)
		{
			foreach (var item in _items) {
				var stack = owned.FirstOrDefault(s => s.ItemDefinitionId.ToGuid() == item.Key);
				if (stack != null) {
					Load(item.Value(stack));
					return;
				}
			}
			Clear();
		}
	}
}
