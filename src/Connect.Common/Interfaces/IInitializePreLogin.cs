namespace Connect.Common.Interfaces
{
	/// <summary>
	/// Resolved by StartupScript.Initialize; Initialize is called for each implementation when the
	/// app starts, before login.
	/// </summary>
	public interface IInitializePreLogin
	{
		void Initialize();
	}
}
