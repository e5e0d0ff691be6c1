/// <summary>
/// Orc stun state that raises the common stun effect by the owner's height plus 0.011 and scales it
/// 1.5 times; for example, a height of 2 lifts it by 2.011.
/// </summary>
public class OrcSoldierStunState :	MonsterStunState
{
	public OrcSoldierStunState(MonsterRootBase owner): base(owner)	{	}

	protected override void	SetAbnormalEffect()
    {
	    _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform);
		_abnormalEffect.transform.position += new UnityEngine.Vector3(0f, _owner._Height + 0.011f, 0f);
		_abnormalEffect.transform.localScale = UnityEngine.Vector3.one * 1.5f;
    }

}
