/*
 * Reuses the normal attack value display unchanged for skill attack values.
 */
using UnityEngine;

public class UICtnSkillAtkValue : UICtnNormalAtkValue
{
}
