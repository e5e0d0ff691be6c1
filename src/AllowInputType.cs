/// <summary>
/// Power-of-two input bits combinable with OR; All, 255, sets eight bits.
/// </summary>
public enum AllowInputType : int
{
    None = 0,
    Move = 1,
    Skill = 2,
    Pet = 4,
    All = 255,
}
