namespace Constants
{
	/// <summary>
	/// Codes of the field an object is spawned into; MAIN is the stage's own field.
	/// </summary>
	public static class FieldCode
	{
		public const int MAIN = 0;
	}
}
