/*
 * Holds a pet skill's cooldown and after-delay range values.
 */
using UnityEngine;
using OBTARIX;

namespace Constants
{
    public class PetSkillInfo
    {
        public float _SkillCoolTime;
        public float _SkillAtferDelayMin;
        public float _SkillAtferDelayMax;
    }
}
