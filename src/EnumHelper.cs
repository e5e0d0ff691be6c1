/*
 * Caches each struct value's ToString text, usually for enums, in a separate dictionary per type
 * T. Each value is formatted once, and later calls are dictionary lookups. PresetFastToString
 * fills in a whole enum ahead of time.
 */
using System;
using System.Collections.Generic;

static class EnumHelper
{
	public static string FastToString<T>(this T @enum) where T : struct
	{
		if (Nested<T>.Values.ContainsKey(@enum))
			return Nested<T>.Values[@enum];

		Nested<T>.Values.Add(@enum, @enum.ToString());

		return Nested<T>.Values[@enum];
	}

	public static void PresetFastToString<T>() where T : struct
	{
		if (typeof(T).IsEnum == false)
			return;

		foreach (T @enum in Enum.GetValues(typeof(T)))
		{
			if (Nested<T>.Values.ContainsKey(@enum) == false)
				Nested<T>.Values.Add(@enum, @enum.ToString());
		}
	}

	private static class Nested<T>
	{
		internal static readonly Dictionary<T, string> Values = new Dictionary<T, string>();
	}
}
