using System;
using Connect.GUISupport;

namespace Connect.Persistence.Entities
{
	/// <summary>
	/// A queued upload; removed once the server has the file.
	/// </summary>
	public class FileToUpload
	{
		public Guid ID { get; set; }
		public URL URL { get; set; }
	}
}
