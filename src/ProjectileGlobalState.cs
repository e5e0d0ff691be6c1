/// <summary>
/// Global state that applies an incoming buff event only when its buff code was registered as
/// detectable; it always returns false.
/// </summary>
public class ProjectileGlobalState : BaseProjectileState
{
	public ProjectileGlobalState()
	{
	}

	public ProjectileGlobalState(Projectile owner) : base( owner)
	{
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		switch (evt._commonEventType)
		{
		case CommonEventType.BuffEvent:
			{
				BuffEvent buffEvt = evt as BuffEvent;
				if (_owner.IsDetectBuff((int)buffEvt._BuffCode) == true)
				{
					_owner.TakeBuff(buffEvt);
				}
			}
			break;
		}

		return false;
	}	
}
