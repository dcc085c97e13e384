/*
 * Answers device and app queries with fixed values and no lookups: every string query returns
 * "FAKE" and the low-memory check returns false. The store review, link sharing and cloud-storage
 * methods do nothing. Dispatcher invocation runs the action directly on the caller's thread, so no
 * state or call order is involved.
 */
using System;

namespace DeviceHelperLibrary
{
    public class DeviceHelper
    {
        public static string GetApplicationPackageName()
        {
            return "FAKE";
        }

        public static string GetDeviceId()
        {
            return "FAKE";
        }

        public static string GetDeviceManufacturer()
        {
            return "FAKE";
        }

        public static string GetDeviceName()
        {
            return "FAKE";
        }

        public static string GetDeviceOSVersion()
        {
            return "FAKE";
        }

        public static string GetDeviceFirmwareVersion()
        {
            return "FAKE";
        }

        public static string GetDeviceHardwareVersion()
        {
            return "FAKE";
        }

        public static string GetOperator()
        {
            return "FAKE";
        }

        public static string GetOriginalMobileOperatorName()
        {
            return "FAKE";
        }

        public static string GetApplicationVersion()
        {
            return "FAKE";
        }

        /// <summary>
        /// Returning false sends callers down the normal-memory path.
        /// </summary>
        public static bool IsLowMemoryDevice()
        {
            return false;
        }

        /// <summary>
        /// The input is ignored, so every string, null included, gets the same result.
        /// </summary>
        public static string GetMD5Hash(string str)
        {
            return "FAKE";
        }

        public static void ReviewAppOnStore()
        {
        }

        public static void ShareLink(string title, string message, string uri)
        {
        }

        // Keeps the app's files out of the cloud backup (iOS); a desktop has none
        public static void preventFileFromCloudStorage()
        {
        }
    }

    public class DispatcherHelper
    {
        public static void InvokeOnDispatcher(Action action)
        {
            // A null action is skipped silently instead of throwing.
            if (action == null)
                return;
            // Runs synchronously, so the action has finished before InvokeOnDispatcher returns.
            action();
        }
    }
}
