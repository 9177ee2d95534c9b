/*
 * Five load levels, numbered by position from NEVER (0) to ALWAYS (4).
 */
namespace Connect.Persistence.Entities
{
	public enum LoadLevelLoadType
	{
		NEVER,
		Asynchronous,
		Normal,
		Recommended,
		ALWAYS
	}
}
