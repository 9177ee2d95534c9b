namespace Connect.ServerProxy._Generated.DTOs
{
	/// <summary>A file coming down from the server.</summary>
	public class FileDTOD
	{
		public string FileName { get; set; }
		public byte[] Content { get; set; }
	}
}
