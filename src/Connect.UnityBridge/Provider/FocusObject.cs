/*
 * Names the focusable UI areas; Unknown is zero, the default value.
 */
namespace Connect.UnityBridge.Provider
{
    public enum FocusObject
    {
		Unknown = 0,
		Letter = 1,
		OrganizerLeft = 2,
		OrganizerRight = 3,
		Games = 4
    }
}
