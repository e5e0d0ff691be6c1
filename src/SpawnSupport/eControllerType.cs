/*
 * Spawn controller kinds, Timer at 0 and Changer at 1, visible only within the assembly.
 */
namespace SpawnSupport
{
    enum eControllerType
    {
        Timer = 0,
        Changer,
    }
}
