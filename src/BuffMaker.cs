/*
 * Factory that turns a BuffEvent into the Buff subclass matching its _BuffCode. It returns null
 * when either argument is null or the code has no case, so callers must check the result. Several
 * codes share one class: six damage codes and -1 all produce CurrentHpDown, two codes produce
 * PoisonBuff, and two produce OustBuff. The three slow buffs and ClearMoveMent are given move
 * speed and walk speed as the two stats to change.
 */
using UnityEngine;

public class BuffMaker
{
    public static Buff MakeBuff(BuffEvent buffEvent, ObjectBase receiver)
    {
        if (buffEvent == null || receiver == null)
        {
            return null;
        }

        Buff buff = null;
        switch (buffEvent._BuffCode)
        {
            #region DamageBuff
            // Each of these codes makes a CurrentHpDown, which delivers the event as a single hit
            // during Apply and finishes at once.
            case 330120001:
            case 330120002:
            case 330120003:
            case 330120004:
            case 330120005:
            case 330120006:
                {
                    buff = new CurrentHpDown(buffEvent, receiver);
                    break;
                }
            #endregion
            case 330110002: // 현재 Hp상승
                buff = new CurrentHpUp(buffEvent, receiver);
                break;
            case 330110003: // 현재 Mp변화
                buff = new CurrentMpChange(buffEvent, receiver);
                break;
            case 330110004: // 펫 스킬용 체력 회복
                buff = new PetSkill_HpRecovery(buffEvent, receiver);
                break;
            case 330110005: // 펫 스킬용 마력 회복
                buff = new PetSkill_MpRecovery(buffEvent, receiver);
                break;
            case 330110001: // 스탯 변화 버프
                // The stat to change comes from the event's _StatusCode; the sign of the change is
                // decided later by StatChangeBuff.SignSet from the code's digits.
                buff = new StatChangeBuff(buffEvent, receiver, (ObjectStatusType)buffEvent._StatusCode);
                break;
            //-------------------
            // State Buff
            //-------------------
            case 330130005: // KnockBack
                buff = new KnockBackBuff(buffEvent, receiver);
                break;
            case 330130016: // KnockBackWeaken
                buff = new KnockBackWeakenBuff(buffEvent, receiver);
                break;
            case 330130010: // Oust
                buff = new OustBuff(buffEvent, receiver);
                break;
            case 330130014: // Oust2
                buff = new Oust2Buff(buffEvent, receiver);
                break;
            case 330130008: // Stone
                buff = new StoneBuff(buffEvent, receiver);
                break;
            case 330130011: // Bash
                buff = new BashBuff(buffEvent, receiver);
                break;
            case 330130009: // Magnet
                buff = new MagnetBuff(buffEvent, receiver);
                break;
            case 330130021: // WaterShield
                buff = new WaterShieldBuff(buffEvent, receiver);
                break;
            case 330130024: // ManaShield
                buff = new ManaShieldBuff(buffEvent, receiver);
                break;
            case 330130022: // InvokeShield
                buff = new InvokeShieldBuff(buffEvent, receiver);
                break;
            case 330130013: // Magnet2
                buff = new Magnet2Buff(buffEvent, receiver);
                break;
            case 330130015: // HpDrain
                buff = new HpDrain(buffEvent, receiver);
                break;
            case 330130001:
                buff = new StunBuff(buffEvent, receiver);
                break;
            case 330130019:
                buff = new FrozenBuff(buffEvent, receiver);
                break;
            case 330130004:
                buff = new SleepBuff(buffEvent, receiver);
                break;
            case 330130007:
                buff = new FearBuff(buffEvent, receiver);
                break;
            case 330130003:
                // Each slow variant changes both movement stats by the same amount.
                buff = new SlowBuff(buffEvent, receiver, ObjectStatusType.Buff_MoveSpeed, ObjectStatusType.Buff_WalkSpeed);
                break;
            case 330130017:
                buff = new SlowIceBuff(buffEvent, receiver, ObjectStatusType.Buff_MoveSpeed, ObjectStatusType.Buff_WalkSpeed);
                break;
            case 330130018:
                buff = new SlowTreeBuff(buffEvent, receiver, ObjectStatusType.Buff_MoveSpeed, ObjectStatusType.Buff_WalkSpeed);
                break;
            case 330130002:
                buff = new PoisonBuff(buffEvent, receiver);
                break;
            // Shares PoisonBuff with 330130002.
            case 330130020:
                buff = new PoisonBuff(buffEvent, receiver);
                break;
            case 330130012:
                buff = new DotDamageBuff(buffEvent, receiver);
                break;
            case 330130006:
                buff = new BleedingBuff(buffEvent, receiver);
                break;
            // A code of -1 also maps to the one-shot damage buff.
            case -1:
                buff = new CurrentHpDown(buffEvent, receiver);
                break;
            // Both codes make a ClearMoveMent, whose change to the two speed stats shrinks to zero
            // over the buff's total time.
            case 100:
            case 101:
                buff = new ClearMoveMent(buffEvent, receiver, ObjectStatusType.Buff_MoveSpeed, ObjectStatusType.Buff_WalkSpeed);
                break;
            // Shares OustBuff with 330130010.
            case 330130023:
                buff = new OustBuff(buffEvent, receiver);
                break;
            // Unmatched codes leave buff null, which is what gets returned.
            default:
                break;
        }

        return buff;
    }

}
