/*
 * Single is 1 and SeleBulk is 2, so zero names no member.
 */
using System;

public enum SkillPractice
{
	Single = 1,
	SeleBulk
}
