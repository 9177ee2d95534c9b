/*
 * Returns one color per contact category: private, friends, colleagues, public.
 */
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
	public interface IContactColorsProvider
	{
		Color GetPrivateColor();
		Color GetFriendsColor();
		Color GetColleaguesColor();
		Color GetPublicColor();
	}
}
