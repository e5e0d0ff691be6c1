/*
 * Shows the bugbear wizard's stun effect: the shared stun prefab is created on the owner's
 * transform, raised above the head and enlarged. All other stun behaviour comes from
 * MonsterStunState.
 */
using UnityEngine;

public class BugbearWizardStunState : MonsterStunState {
        /// <summary>
        /// 생성자
        /// </summary>
        public BugbearWizardStunState(MonsterRootBase owner)
                : base(owner) {
        }

        /// <summary>
        /// 스턴 이펙트 출력
        /// </summary>
        protected override void SetAbnormalEffect() {
           _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                                                                            Constants.CommonActorEffectPath.EffectPath(
                                                                            Constants.CommonActorEffectPrefab.StunEffect),
                                                                                    "AssetBundleCacheAutoDelete", _owner.transform);

           // Lifts the effect by the owner's height plus 0.003, so it sits just above the head.
           _abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.003f, 0);
           // Enlarges the effect to 1.3 times on every axis.
           _abnormalEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
}
