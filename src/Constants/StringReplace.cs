using System.Text;

namespace Constants
{
	/// <summary>
	/// Fills the "[NAME]" placeholders of a table text, one value per placeholder in order.
	/// Placeholders left without a value stay as they are; extra values are ignored.
	/// </summary>
	public class StringReplace
	{
		private const string Placeholder = "[NAME]";

		public string _NewText { get; private set; }

		public StringReplace()
		{
			_NewText = string.Empty;
		}

		public StringReplace(string oriText, params string[] values)
		{
			_NewText = Replace(oriText, values);
		}

		/// <summary>
		/// Fills the placeholders across several texts as if they were one: the values go to the
		/// placeholders of the first text, then of the next, and so on.
		/// </summary>
		public string[] ChangeOriTexts(string[] oriTexts, string[] values)
		{
			string[] result = new string[oriTexts.Length];
			int next = 0;
			for (int i = 0; i < oriTexts.Length; i++)
			{
				result[i] = Replace(oriTexts[i], values, ref next);
			}
			_NewText = result.Length > 0 ? result[0] : string.Empty;
			return result;
		}

		private static string Replace(string text, string[] values)
		{
			int next = 0;
			return Replace(text, values, ref next);
		}

		private static string Replace(string text, string[] values, ref int next)
		{
			if (string.IsNullOrEmpty(text) || values == null || values.Length == 0)
				return text ?? string.Empty;

			StringBuilder sb = new StringBuilder(text.Length);
			int pos = 0;
			while (next < values.Length)
			{
				int index = text.IndexOf(Placeholder, pos, System.StringComparison.Ordinal);
				if (index < 0)
					break;
				sb.Append(text, pos, index - pos);
				sb.Append(values[next++]);
				pos = index + Placeholder.Length;
			}
			sb.Append(text, pos, text.Length - pos);
			return sb.ToString();
		}
	}
}
