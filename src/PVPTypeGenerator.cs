/// <summary>
/// Factory that maps a PvP type index to its map controller: 1 to 5 give PVP_Type001 to
/// PVP_Type005.
/// </summary>
public class PVPTypeGenerator // 맵컨트롤러 생성기
{
    public static MapController GetPvpType(int index)
    {
        switch (index)
        {
            case 1: return new PVP_Type001();
            case 2: return new PVP_Type002();
            case 3: return new PVP_Type003();
            case 4: return new PVP_Type004();
            case 5: return new PVP_Type005();
            // Any other index gives null.
            default: return null;
        }
    }
}
