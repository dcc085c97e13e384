/*
 * Decides whether to prompt for a rating from a game count persisted in AppSettings. onAppLaunched
 * returns at once when the do-not-show flag is set and otherwise prompts when the stored count
 * reaches the threshold. IncrementGameCount advances that count, and rateOurApp sets the flag that
 * stops every later check.
 */
using System;

namespace TeenPatti.Helpers
{
    internal class AppRater
    {
        public static void onAppLaunched()
        {
            bool isDoNotShowAgainSelected = AppSettings.Instance.DoNotShowAgainRateAndReview;
            if (isDoNotShowAgainSelected)
            {
                return;
            }

            long appLaunchCount = AppSettings.Instance.GameCount;
            if (shouldRateApp(appLaunchCount))
            {
                showRateDialog();
            }
        }

        public static void IncrementGameCount()
        {
            long numberOfLaunches = AppSettings.Instance.GameCount;
            numberOfLaunches++;
            AppSettings.Instance.GameCount = numberOfLaunches;
        }

        public static void showRateDialog()
        {

        }

        public static bool shouldRateApp(long launchCount)
        {
            // Example: a count of 14 gives false and 15 gives true.
            return launchCount >= 15;
        }

        public static bool shouldRateApp(long launchCount, long firstLaunchTime)
        {
            return true;
        }

        public static void rateOurApp()
        {

            try
            {
                AppSettings.Instance.DoNotShowAgainRateAndReview = true;
            }
            catch (Exception)
            {
                AppSettings.Instance.DoNotShowAgainRateAndReview = false;
            }
        }
    }
}
