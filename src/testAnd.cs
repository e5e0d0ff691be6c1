/*
 * Holds a single string constant, achievement_test, in a static class.
 */
using UnityEngine;

public static class testAnd
{
    public const string achievement_test = "ACHIEVEMENT_ID_PLACEHOLDER";
}
