/*
 * Culls one map section. At Start it sorts the direct children of its Props child into monsters
 * (those with MonsterRootBase) and other props, then hides the props. On the first Update it hides
 * the monsters too, unless the section is a village. When the hero player enters the trigger both
 * groups are shown, and on leaving only the props are hidden again, so monsters stay active once
 * revealed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapCulling : MonoBehaviour
{
    /// <summary>
    /// Tells whether the deferred monster hiding has run or been skipped; once true, Update does
    /// nothing.
    /// </summary>
    protected bool _isFistSet = false;

    public DynamicMapCulling.MapType _MapType = DynamicMapCulling.MapType.Other;
    protected List<GameObject> _props = new List<GameObject>();
    protected List<MonsterRootBase> _monsters = new List<MonsterRootBase>();

    private void Start()
    {
        Transform processCheck = gameObject.transform.FindChild("Props");
        if(processCheck == null)
            return;

        GameObject props = processCheck.gameObject;

        int childCount = props.transform.childCount;
        for(int i=0; i< childCount; ++i)
        {
            if(props.transform.GetChild(i) == null)
                continue;

            MonsterRootBase mc = props.transform.GetChild(i).gameObject.GetComponent<MonsterRootBase>();
            if(mc != null)
            {
                _monsters.Add(mc);
            }
            else
            {
                _props.Add(props.transform.GetChild(i).gameObject);
            }
        }

        SettingActive(false, DynamicMapCulling.CullingType.Prop);

        // Marking a village as already set makes Update skip the hiding, so village monsters start
        // out active.
        if(_MapType == DynamicMapCulling.MapType.Village)
            _isFistSet = true;
    }

    private void Update()
    {
        if(_isFistSet == false)
        {
            SettingActive(false, DynamicMapCulling.CullingType.Monster);
            _isFistSet = true;
            return;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // A collider without an attached Rigidbody is looked up on its own GameObject.
        Player p = GameUtil.GetBodyObject(col).GetComponent<Player>();
        // Colliders without a Player and players other than the hero are ignored.
        if(p == null || p.IsHero() == false)
            return;

        SettingActive(true, DynamicMapCulling.CullingType.Both);
    }

    void OnTriggerExit(Collider col)
    {
        Player p = GameUtil.GetBodyObject(col).GetComponent<Player>();
        if(p == null || p.IsHero() == false)
            return;

        SettingActive(false, DynamicMapCulling.CullingType.Prop);
    }

    private void SettingActive(bool onoff, DynamicMapCulling.CullingType type)
    {
        if(type == DynamicMapCulling.CullingType.Both || type == DynamicMapCulling.CullingType.Prop)
        {
            // Entries destroyed since Start compare equal to null in Unity and are skipped.
            for(int i = _props.Count - 1; i >= 0 ; --i)
            {
                if(_props[i] != null)
                    _props[i].SetActive(onoff);
            }
        }

        if(type == DynamicMapCulling.CullingType.Both || type == DynamicMapCulling.CullingType.Monster)
        {
            for(int i = _monsters.Count - 1; i >= 0; --i)
            {
                if(_monsters[i] != null)
                    _monsters[i].gameObject.SetActive(onoff);
            }
        }
    }
}
