// Stand-in for the EZ GUI kit (absent): its animation settings (the kit animates nothing here).
public abstract class EZAnimation
{
    public enum EASING_TYPE
    {
        Linear,
        SinusoidalIn,
    }
}
