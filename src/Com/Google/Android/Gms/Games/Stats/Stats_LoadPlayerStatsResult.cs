/*
 * A Result that also carries the loaded PlayerStats alongside its Status.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{

		PlayerStats getPlayerStats();
	}
}
