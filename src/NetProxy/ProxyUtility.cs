/*
 * Resets the handlers of all five proxy classes in one call.
 */
using NetProxy;

namespace NetProxy
{


	public static class ProxyUtility
	{
		public static void ProxyAllClear()
		{
			ObjectProxy.Clear();
			PlayerProxy.Clear();
			MonsterProxy.Clear();
			ProjectileProxy.Clear();
			StageProxy.Clear();
		}
	}
}
