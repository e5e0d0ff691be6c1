using UnityEngine;


/**
 * <pre>
 *		[^	DarknessWave	클래스	^]
 *		설   명 :	마법사 평타1
 * </pre>
 */
public class P2PPuppetDarknessWave : DarknessWave
{
	public P2PPuppetDarknessWave() : base()
	{

	}
    /// <summary>
    /// This override only passes the event to the base class.
    /// </summary>
    public override  bool OnMessage(object senderObj, BaseEvent evt)
    {
        return base.OnMessage(senderObj, evt);
    }
}
