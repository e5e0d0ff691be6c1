/*
 * Applies a buff built from the inspector code, duration, value and value type to every ObjectBase
 * in the target parameters. The first sender parameter becomes the buff owner. Both parameter
 * lists and an ObjectBase sender are required, or nothing happens.
 */
using UnityEngine;

public class QuestTriggerAction_CreateBuff : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _sender_QuestTriggerParameters = null;
    [SerializeField]
    protected QuestTriggerParameters _target_QuestTriggerParameters = null;

    [SerializeField]
    protected int _buffCode = 0;

    [SerializeField]
    protected float _time;

    [SerializeField]
    protected float _value;

    [SerializeField]
    protected BuffValueType _valueType;

    protected override void TriggerActionProccess()
    {
        if ((_target_QuestTriggerParameters != null) && (_sender_QuestTriggerParameters != null))
        {
            ObjectBase sender = _sender_QuestTriggerParameters.GetFirstParameter() as ObjectBase;

            if (sender != null)
            {
                object[] listContainer = _target_QuestTriggerParameters.GetParameters();
                ObjectBase targetObject = null;
                for (int i = 0; i < listContainer.Length; i++)
                {
                    targetObject = listContainer[i] as ObjectBase;
                    // A new info and a new event are made for each target, so targets never share
                    // one buff event object.
                    BuffEventInfo buffInfo = null;
                    BuffEvent buffEvent = null;
                    if (targetObject != null)
                    {
                        buffInfo = new BuffEventInfo(0);
                        buffInfo._BuffCode = _buffCode;
                        buffInfo._BuffTotalTime = _time;
                        buffInfo._BuffValue = _value;
                        buffInfo._BuffValueType = _valueType;
                        buffInfo._Owner = sender;

                        buffEvent = new BuffEvent(buffInfo);

                        // The buff is delivered as a message from this action, and the target is
                        // then asked to show its buff effect.
                        targetObject.OnMessage(this, buffEvent);
                        targetObject._PartsController.TryShowBuffEffect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// These setters let other code change the buff code or value before the action fires. Buffs
    /// already sent keep the values they were built with.
    /// </summary>
    public void SetBuffCode(int buffCode)
    {
        _buffCode = buffCode;
    }

    public void SetBuffValue(float buffValue)
    {
        _value = buffValue;
    }
}
