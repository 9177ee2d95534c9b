namespace Connect.Translation
{
	/// <summary>
	/// Opaque translation keys; Translator.tr2(R.R51) looks up the key "R.R51".
	/// </summary>
	public enum R
	{
		R33,
		R34,
		R35,
		R36,
		R50,
		R51,
		R52,
		R53,
		R54,
		R55,
	}
}
