
/*
 * Loading stages numbered zero to three, from Nothing up to Home.
 */
namespace Connect.UnityBridge.Provider
{
	public enum LoadLevel
	{
		Nothing = 0,
		Basic = 1,
		Media = 2,
		Home = 3
	}
}
