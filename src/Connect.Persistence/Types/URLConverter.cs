using Connect.GUISupport;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Connect.Persistence.Types
{
	/// <summary>
	/// Stores a URL as its text.
	/// </summary>
	public class URLConverter : ValueConverter<URL, string>
	{
		public URLConverter() : base(url => url.ToString(), text => new URL(text))
		{
		}
	}
}
