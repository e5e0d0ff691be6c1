/*
 * Maps the worm's effect names to effect path keys in one static dictionary shared by every
 * caller. The table is filled on the first call to either lookup and reused after that;
 * GetEffectPaths returns all keys as an array, and GetEffectPathKey returns one key or 0.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

public class PurpleWormEffect
{
    protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
    /// <summary>
    /// Must run only on an empty dictionary, because Dictionary.Add throws on a repeated key; the
    /// Count checks in both callers ensure this.
    /// </summary>
    private static void SetEffects( bool isBoss )
    {
        _effectPathKeys.Add( "start", 560019 );
        _effectPathKeys.Add( "start_ready", 560022 );
        _effectPathKeys.Add( "start_ready_p", 560021 );
        _effectPathKeys.Add( "roar", 560017 );
        _effectPathKeys.Add( "idle", 560016 );
        
        _effectPathKeys.Add( "1_start", 560000 );
        _effectPathKeys.Add( "2", 560001 );
        _effectPathKeys.Add( "3_start", 560004 );
        _effectPathKeys.Add( "3_end", 560002 );
        _effectPathKeys.Add( "3_hole", 560003 );
        _effectPathKeys.Add( "4_start", 560009 );
        _effectPathKeys.Add( "4_loop", 560005 );
        _effectPathKeys.Add( "4_rain", 560007 );
        _effectPathKeys.Add( "hole_stone", 560015 );
        _effectPathKeys.Add( "tempcircle", 560008 );
        _effectPathKeys.Add( "5_launch", 560012 );
        _effectPathKeys.Add( "5_start", 560013 );
        _effectPathKeys.Add( "5_hit", 560011 );
        _effectPathKeys.Add( "5_continuetile", 560010 );
        _effectPathKeys.Add( "intro", 560018 );
        // 광폭화
        _effectPathKeys.Add( "fury_eff", 550403 );

    }

    public static int[] GetEffectPaths( bool isBoss )
    {
        if ( _effectPathKeys.Count == 0 ) {
            SetEffects( isBoss );
        }

        return GenericHelper.DicToArray( _effectPathKeys.Values );
    }

    public static int GetEffectPathKey( string effectName , bool boss = false)
    {
        if ( _effectPathKeys.Count == 0 ) {
            SetEffects( boss );
        }

        // 0 means no key. ObdeniaPurpleWorm then falls back to the base lookup.
        return _effectPathKeys.ContainsKey( effectName ) ? _effectPathKeys[effectName] : 0;
    }
}
