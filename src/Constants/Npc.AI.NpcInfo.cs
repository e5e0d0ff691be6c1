/*
 * Holds an NPC skill's timing and indicator settings as plain public fields, plus a running
 * cooldown that Calculate counts down by each frame's elapsed time.
 */
using Constants;

namespace Constants
{
    public class NpcSkillInfo
    {
        public float _SkillCoolTime;
        public float _SkillAtferDelayMin;
        public float _SkillAtferDelayMax;
        public float _startDelay;
        public float _targetDelay;
        public int _indicator_key;
        public int _indicator_target;
        public float _indicator_scaleX;
        public float _indicator_scaleY;
        public float _indicator_offset;
        public float _indicator_time;
    }

    public class NpcCalculateValus
    {
        public float _CurSkillCoolTime;

        public void Calculate(float deltaTime)
        {

            // Counts down only while positive, so it can end slightly below zero and then stops
            // there: 0.01 minus a 0.02 delta gives -0.01.
            if (_CurSkillCoolTime > 0.0f)
                _CurSkillCoolTime -= deltaTime;
        }
    }
}
