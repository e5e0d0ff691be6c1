/// <summary>
/// Attendance kinds: Month is 1, while the continuous kinds share the 10 to 13 band.
/// </summary>
public enum AttendanceType : int
{
    Month = 1,
    Continuous = 10,
    ContinuousFirstWeek = 11,
    ContinuousSecondWeek = 12,
    ContinuousThirdWeek = 13,
}
