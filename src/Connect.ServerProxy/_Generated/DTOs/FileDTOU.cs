using System;

namespace Connect.ServerProxy._Generated.DTOs
{
	/// <summary>A file going up to the server.</summary>
	public class FileDTOU
	{
		public Guid FileID { get; set; }
		public string FileName { get; set; }
		public byte[] Content { get; set; }
	}
}
