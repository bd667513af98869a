/*
 * A read-only view of one player's statistics: session count and length, purchases, days since
 * last play, and float estimates of spending and churn.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{

		float getAverageSessionLength();

		float getChurnProbability();

		int getDaysSinceLastPlayed();

		int getNumberOfPurchases();

		int getNumberOfSessions();

		float getSessionPercentile();

		float getSpendPercentile();

		float getSpendProbability();

		float getHighSpenderProbability();

		float getTotalSpendNext28Days();
	}
}
