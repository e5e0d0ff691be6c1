using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// Resource path keys of the effects every actor may show (CommonActorEffectPrefab): the key of
	/// a prefab is FirstPathKey plus its number.
	/// </summary>
	public static class CommonActorEffectPath
	{
		private const int FirstPathKey = 540000;

		private static Dictionary<CommonActorEffectPrefab, int> _effectPaths;

		public static int EffectPath(CommonActorEffectPrefab prefab)
		{
			return FirstPathKey + (int)prefab;
		}

		/// <summary>
		/// Every common actor effect with its path key, so they can be loaded up front.
		/// </summary>
		public static Dictionary<CommonActorEffectPrefab, int> GetEffectPaths()
		{
			if (_effectPaths == null)
			{
				_effectPaths = new Dictionary<CommonActorEffectPrefab, int>();
				foreach (CommonActorEffectPrefab prefab in System.Enum.GetValues(typeof(CommonActorEffectPrefab)))
				{
					_effectPaths[prefab] = EffectPath(prefab);
				}
			}
			return _effectPaths;
		}
	}
}
