/*
 * Base for the PvP map controllers. SetTrap looks up the scene object named TrapSpawnPos and adds
 * a PvpTrapContoller to it, handing it this controller. Subclasses read spawn points under that
 * object and spawn or remove traps in ActiveTrap. A timed action is stored by SetTimeCheckAction
 * and run by TimeCheckAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController // 맵컨트롤러 / 트랩, 싸움, 연출담당
{
    protected GameObject TrapSpawnPos;
    protected PvpTrapContoller TrapController;
    protected int TrapCount;
    protected System.Action _timeCheckAction;

    public virtual void SetTrap()
    {
        // This call is virtual, so subclass overrides fill their spawn lists and TrapCount here,
        // before the controller is added.
        FindTrapSpawnPos();
        SetTrapController();
    }

    public virtual void ActiveTrap(bool active) { }

    public virtual void FindTrapSpawnPos()
    {
        TrapSpawnPos = GameObject.Find("TrapSpawnPos");
    }

    protected void SetTrapController()
    {
        // GameObject.Find returns null when no active object has that name, and then
        // TrapController stays null.
        if (TrapSpawnPos != null)
        {
            TrapController = TrapSpawnPos.AddComponent<PvpTrapContoller>();
            TrapController.SetMapControler(this);
        }
    }

    protected List<Transform> GetChildren(Transform parent)
    {
        List<Transform> childList = new List<Transform>();
        int iCount = parent.childCount;
        for (int i = 0; i < iCount; i++)
        {
            childList.Add(parent.GetChild(i));
        }
        return childList;
    }
    /// <summary>
    /// 라이프 타임값 리턴
    /// </summary>
    /// <param name="trapCode"></param>
    protected float GetLifeValue(int trapCode)
    {
        // Two table reads: first the trap's skill code, then that skill's life value.
        int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(trapCode, "trap_skill1_code");
        float lifeValue = 0f;
        lifeValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
        return lifeValue;
    }

    protected void SetTimeCheckAction(float checkTime ,System.Action timeCheckAction)
    {
        // Only one callback is held, and each call replaces the previous one.
        _timeCheckAction = null;
        _timeCheckAction = timeCheckAction;
        // Needs the TrapController that SetTrap created.
        TrapController.SetTimeCheckAction(checkTime);
    }

    public void TimeCheckAction()
    {
        if (_timeCheckAction != null)
        {
            _timeCheckAction();
        }
    }
}
