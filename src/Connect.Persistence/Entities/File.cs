using System;
using Connect.GUISupport;

namespace Connect.Persistence.Entities
{
	/// <summary>
	/// A file known to the client: its ID on the server, its original name and where its local
	/// copy is.
	/// </summary>
	public class File
	{
		public Guid ID { get; set; }
		public string FileName { get; set; }
		public URL URL { get; set; }
	}
}
