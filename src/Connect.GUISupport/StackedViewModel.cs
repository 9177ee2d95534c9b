namespace Connect.GUISupport
{
	/// <summary>
	/// A view model that ViewStack.Load pushes on top of the current one instead of replacing it.
	/// </summary>
	public abstract class StackedViewModel : ViewModel
	{
	}
}
