using System.ComponentModel.DataAnnotations;

namespace Connect.Persistence.Entities
{
	/// <summary>
	/// One stored user setting: its key and its value as text.
	/// </summary>
	public class Setting
	{
		[Key]
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
