/*
 * Declares the message IDs for thirty remote calls as constants numbered consecutively from 4001
 * to 4030, and gathers all of them into one static array in declaration order.
 */
using Nettention.Proud;

namespace HSPartyC2C
{
	internal class Common
	{
		/// <summary>
		/// The values are consecutive, so an ID's index in RmiIDList is its value minus 4001. For
		/// example, ObjectSpawn is 4005 and sits at index 4.
		/// </summary>
		public const RmiID SystemInfo = (RmiID)4001;
		public const RmiID SystemReady = (RmiID)4002;
		public const RmiID SystemLoadComplete = (RmiID)4003;
		public const RmiID HeroCompleteRegisterInfo = (RmiID)4004;
		public const RmiID ObjectSpawn = (RmiID)4005;
		public const RmiID ObjectState = (RmiID)4006;
		public const RmiID ObjectAddHp = (RmiID)4007;
		public const RmiID ObjectPosition = (RmiID)4008;
		public const RmiID ObjectDirection = (RmiID)4009;
		public const RmiID ObjectTakeBuff = (RmiID)4010;
		public const RmiID ObjectTakeDamage = (RmiID)4011;
		public const RmiID PlayerAttack = (RmiID)4012;
		public const RmiID PlayerSkill = (RmiID)4013;
		public const RmiID PlayerLinkedSkill = (RmiID)4014;
		public const RmiID PlayerAddMp = (RmiID)4015;
		public const RmiID PlayerLevelUp = (RmiID)4016;
		public const RmiID PlayerBless = (RmiID)4017;
		public const RmiID PlayerSmoothMove = (RmiID)4018;
		public const RmiID PlayerRunDash = (RmiID)4019;
		public const RmiID PlayerFever = (RmiID)4020;
		public const RmiID PlayerInvokePassive = (RmiID)4021;
		public const RmiID PlayerSpawnPet = (RmiID)4022;
		public const RmiID MonsterSpawn = (RmiID)4023;
		public const RmiID MonsterTarget = (RmiID)4024;
		public const RmiID MonsterTakeBuff = (RmiID)4025;
		public const RmiID MonsterSuperArmor = (RmiID)4026;
		public const RmiID ProjectileCreate = (RmiID)4027;
		public const RmiID ProjectileTarget = (RmiID)4028;
		public const RmiID StageCommand = (RmiID)4029;
		public const RmiID StageReadyWakeUp = (RmiID)4030;
		/// <summary>
		/// Lists every constant above exactly once, in ascending order. The comma after
		/// StageReadyWakeUp is a trailing comma that C# array initializers allow, so it adds no
		/// element and the length stays 30.
		/// </summary>
		public static RmiID[] RmiIDList=new RmiID[]{
			SystemInfo	,SystemReady	,SystemLoadComplete	,HeroCompleteRegisterInfo	,ObjectSpawn	,ObjectState	,
			ObjectAddHp	,ObjectPosition	,ObjectDirection	,ObjectTakeBuff	,ObjectTakeDamage	,PlayerAttack	,
			PlayerSkill	,PlayerLinkedSkill	,PlayerAddMp	,PlayerLevelUp	,PlayerBless	,PlayerSmoothMove	,
			PlayerRunDash	,PlayerFever	,PlayerInvokePassive	,PlayerSpawnPet	,MonsterSpawn	,MonsterTarget	,
			MonsterTakeBuff	,MonsterSuperArmor	,ProjectileCreate	,ProjectileTarget	,StageCommand	,StageReadyWakeUp	,
				};
	}
}
