/*
 * Supplies the Fungus monster's sound keys, effect keys and sound playback. FungusSound hands out
 * one fixed array of six sound keys. FungusEffect maps effect names to keys in two static tables,
 * one normal and one boss, each built on first use. FungusGlobalState plays the sounds that
 * animation events ask for. Every public getter first calls its private filler, so a table always
 * exists before it is read, and later calls get back the same array or dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class FungusSound
{
    /// <summary>
    /// Built once on first request and shared by every Fungus.
    /// </summary>
    private static int[] _soundPaths = null;
    
    /// <summary>
    /// Fills the shared array only while it is null, so repeated calls keep the first array. The
    /// order of the six keys here is the order callers see.
    /// </summary>
    private static void SetSounds()
    {
        const int SOUND_DIG_IN = 450605;
        const int SOUND_DIG_LAND= 450603;
        const int SOUND_SKILL_VINE = 450604;
        const int SOUND_SKILL_SPECIAL = 450600;
        const int SOUND_SKILL_WAIL = 450601;
        const int SOUND_DAMAGE = 455400;

        if(_soundPaths == null)
        {
            _soundPaths = new int[6]{ SOUND_DIG_IN,
                                            SOUND_DIG_LAND,
                                            SOUND_SKILL_VINE,
                                            SOUND_SKILL_SPECIAL,
                                            SOUND_SKILL_WAIL,
                                            SOUND_DAMAGE };
        }
    }
    
    /// <summary>
    /// Returns the shared array itself, not a copy, so a caller that writes into it changes the
    /// keys for every later caller.
    /// </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        
        return _soundPaths;
    }
}

public class FungusEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    /// <summary>
    /// Normal and boss tables are kept apart and each is filled on first use.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeysBoss;

    /// <summary>
    /// Builds only the table that isBoss selects, and only once. Both tables hold the same three
    /// names with their own keys, so a name resolves to a different key depending on the flag.
    /// </summary>
    private static void SetEffects(bool isBoss)
    {
        if(isBoss)
        {
	        if(_effectPathKeysBoss == null)	
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                
                const int ROOT_ATTACK = 553600;
                const int ROOT_ATTACK_GROUND = 553601;
                const int ATTACK3_HIT = 553602;
                
                _effectPathKeysBoss.Add("atk02", ROOT_ATTACK);          // Root Attack
                _effectPathKeysBoss.Add("atk02_ground", ROOT_ATTACK_GROUND); // Root Attack Ground
                _effectPathKeysBoss.Add("atk03", ATTACK3_HIT);
                
                // Both tables also take the eye effect keys from 3023.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3023);
            }
        }
        else
        {
	        if(_effectPathKeys == null)	
            {
                _effectPathKeys = new Dictionary<string, int>();
                
                const int ROOT_ATTACK = 553500;
                const int ROOT_ATTACK_GROUND = 553501;
                const int ATTACK3_HIT = 553502;
                
                _effectPathKeys.Add("atk02", ROOT_ATTACK);          // Root Attack
                _effectPathKeys.Add("atk02_ground", ROOT_ATTACK_GROUND); // Root Attack Ground
                _effectPathKeys.Add("atk03", ATTACK3_HIT);
                
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3023);
            }
        }
    }

    /// <summary>
    /// Returns the values of the chosen table, including the eye effect keys added when it was
    /// built, as an array made by GenericHelper.DicToArray.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        
        if(isBoss)
        {
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
        }
    }

	/// <summary>
	/// Returns 0 when the name is not in the table; callers treat 0 as not found.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
        // Building first means a lookup works even if GetEffectPaths was never called for that
        // table.
        SetEffects(boss);
        if(boss)
        {
		    return (_effectPathKeysBoss.ContainsKey(effectName))? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
		    return (_effectPathKeys.ContainsKey(effectName))? _effectPathKeys[effectName] : 0;
        }
	}
}

public class FungusGlobalState : MonsterGlobalState
{
	public FungusGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool enable = false;

		// Events of any other common type leave enable false and go straight to the base handler.
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent e = evt as AnimationEvent;
				switch(e._AniEventType)
				{
				    // Only PlaySound is handled here; every other event goes to the base global
				    // state.
				    case AnimationEventType.PlaySound:
						_owner._ObjectAudioController.PlaySound(e);
						enable = true;
				        break;
				}
				break;
			}
		}

		// True means the message was consumed here, so the base handler never sees PlaySound
		// events.
		if(enable)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
