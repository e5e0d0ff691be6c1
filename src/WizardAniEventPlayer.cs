/*
 * Wizard animation-event player with an empty constructor over ActorAniEventPlayerBase.
 */
using UnityEngine;

public class WizardAniEventPlayer : ActorAniEventPlayerBase
{
    public WizardAniEventPlayer()
    {
    }
}
