// Stand-in for the Google Play Games plug-in's Java wrapper types (Com.Google.Android.Gms...) that the
// game's copy of the plug-in's Stats interfaces names; there is no Java side here, so they hold nothing.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient { }

    public class Status { }

    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
