namespace Constants
{
	/// <summary>
	/// Prepares a table text for a SpriteText: every "[DECOLOR]" (end of a coloured run) becomes
	/// the default colour tag given, and a leading "[SIZE=n]" tag is taken out and kept in
	/// _fontSize (0 when the text carries none).
	/// </summary>
	public class FontReplace
	{
		private const string DefaultColorTag = "[DECOLOR]";
		private const string SizeTagStart = "[SIZE=";

		public string _NewText { get; private set; }
		public int _fontSize { get; private set; }

		public FontReplace(string oriText, string defColor)
		{
			ChangeOriText(oriText, defColor);
		}

		public string ChangeOriText(string oriText, string defColor)
		{
			string text = oriText ?? string.Empty;
			_fontSize = 0;

			if (text.StartsWith(SizeTagStart, System.StringComparison.Ordinal))
			{
				int end = text.IndexOf(']');
				int size;
				if (end > SizeTagStart.Length && int.TryParse(text.Substring(SizeTagStart.Length, end - SizeTagStart.Length), out size))
				{
					_fontSize = size;
					text = text.Substring(end + 1);
				}
			}

			_NewText = text.Replace(DefaultColorTag, defColor ?? string.Empty);
			return _NewText;
		}
	}
}
