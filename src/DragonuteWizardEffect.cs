/*
 * Holds two static lookup tables from effect names to asset path keys, one for boss actors and one
 * for normal actors. SetEffects builds each table on first use, and every caller shares it.
 * GetEffectPathKey resolves a name in the chosen table and returns 0 when the name is absent.
 * GetEffectPaths returns all values of a table.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonuteWizardEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;

    static void SetEffects( bool isBoss )
    {
        // Each table is built once, on the first request for its variant; later calls leave it as
        // it is.
        if ( isBoss ) {
            if ( _effectPathKeysBoss == null ) {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add( "1", 1116 ); // 전기 광선1
                _effectPathKeysBoss.Add( "1p", 1117 ); // 전기 탄환1
                _effectPathKeysBoss.Add( "2", 1118 ); // 전기 광선2
                _effectPathKeysBoss.Add( "2f", 1119 ); // 전기 탄환2
                _effectPathKeysBoss.Add( "3", 1120 ); // 전기 광선3
                _effectPathKeysBoss.Add( "3f", 1121 ); // 전기 탄환3
                _effectPathKeysBoss.Add( "lwr", 1123 ); // 지팡이 에너지
                // Names "6" and "7" reuse the keys of "2" and "3" in each table.
                _effectPathKeysBoss.Add( "6", 1118 ); // 전기 광선6
                _effectPathKeysBoss.Add( "7", 1120 ); // 강력한 전기 광선

                // The eye effect key is added through MonsterRootBase after the named entries.
                MonsterRootBase.AddEyeEffectPathkey( _effectPathKeysBoss, 3041 );
            }
        }
        else {
            if ( _effectPathKeys == null ) {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add( "1", 1125 ); // 전기 광선1
                _effectPathKeys.Add( "1p", 1126 ); // 전기 탄환1
                _effectPathKeys.Add( "2", 1127 ); // 전기 광선2
                _effectPathKeys.Add( "2f", 1128 ); // 전기 탄환2
                _effectPathKeys.Add( "3", 1129 ); // 전기 광선3
                _effectPathKeys.Add( "3f", 1130 ); // 전기 탄환3
                _effectPathKeys.Add( "lwr", 1133 ); // 지팡이 에너지
                _effectPathKeys.Add( "6", 1127 ); // 전기 광선6
                _effectPathKeys.Add( "7", 1129 ); // 강력한 전기 광선

                MonsterRootBase.AddEyeEffectPathkey( _effectPathKeys, 3041 );
            }
        }
    }

    static public int[] GetEffectPaths( bool isBoss )
    {
        // The table is built before it is read, so this is valid as the first call.
        SetEffects( isBoss );

        return ( isBoss ? GenericHelper.DicToArray<int>( _effectPathKeysBoss.Values ) : GenericHelper.DicToArray<int>( _effectPathKeys.Values ) );
    }

    static public int GetEffectPathKey( string effectName, bool boss = false )
    {
        SetEffects( boss );

        // A missing name returns 0, which callers treat as not found.
        return ( boss ? _effectPathKeysBoss.ContainsKey( effectName ) ? _effectPathKeysBoss[effectName] : 0 : _effectPathKeys.ContainsKey( effectName ) ? _effectPathKeys[effectName] : 0 );
    }
}
