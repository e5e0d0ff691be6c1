/// <summary>
/// Emoticon kinds: None at 0, ExclamationMark at 1, QuestionMark at 2.
/// </summary>
public enum EmoticonType
{
	None,
	ExclamationMark,
	QuestionMark
}
