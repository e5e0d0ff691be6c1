/// <summary>
/// How an animation event's effect plays (the event's key index): once by default, or kept on.
/// </summary>
public enum EffectPlayType
{
	Default,
	Continue,
}
