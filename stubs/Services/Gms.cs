// Stand-in for the Google Play services Java binding (Com.Google.Android.Gms): declarations only, for the types that the plug-in's interface files in src/Com name; nothing calls them.

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
