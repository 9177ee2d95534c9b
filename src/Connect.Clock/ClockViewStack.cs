/*
 * Registers one Watch view model per skin entry under the "Clock" stack, each following the live
 * system time of day, then starts the stack.
 */
using Connect.Utilities.ExtensionMethods;
using Connect.Clock.ViewModels;
using Connect.GUISupport;
using Connect.Items;
using UniRx;
using Zenject;

namespace Connect.Clock {
	public class ClockViewStack : ItemViewStack {
		public ClockViewStack () : base ("Clock") {
			Watch.Skins.ForEach ((itemDefID, skin) => {
				AddItem (itemDefID, item => new Watch(TimeOfDay.Current, skin));
			});
			
			Start ();
		}
	}
}
