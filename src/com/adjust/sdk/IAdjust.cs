/*
 * Environment and log level enums plus the platform contract for the Adjust SDK: start, event
 * tracking, enabling, offline mode, lifecycle hooks and identifier lookups.
 */
using System;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    };

    public enum AdjustLogLevel
    {
        /// <summary>
        /// The explicit 1 sets the rest: Debug is 2 and so on up to Suppress at 7.
        /// </summary>
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress,
    };

    public interface IAdjust
    {
        bool isEnabled();
        void onPause();
        void onResume();
        void sendFirstPackages();
        void setEnabled(bool enabled);
        void setOfflineMode(bool enabled);
        void setDeviceToken(string deviceToken);
        void start(AdjustConfig adjustConfig);
        void trackEvent(AdjustEvent adjustEvent);
        string getIdfa();
        void setReferrer(string referrer);
        /// <summary>
        /// Hands the ad id to a callback instead of returning it.
        /// </summary>
        void getGoogleAdId(Action<string> onDeviceIdsRead);
    }
}
