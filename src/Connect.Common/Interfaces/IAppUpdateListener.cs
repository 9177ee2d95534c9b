namespace Connect.Common.Interfaces
{
	/// <summary>
	/// Called once after an update was installed, with the version before and after it.
	/// </summary>
	public interface IAppUpdateListener
	{
		void OnAppUpdated(int previousVersion, int currentVersion);
	}
}
