using System;

namespace TeenPatti.Helpers
{
    //the link the client was started with ("...?play_public=..."); on a desktop the system hands it as an argument
    public class DeepLink
    {
        private static DeepLink instance;

        public DeepLink()
        {
            instance = this;
        }

        /// <summary>
        /// Null until a DeepLink has been constructed; afterwards the latest one.
        /// </summary>
        public static DeepLink getInstance()
        {
            return instance;
        }

        public string getDeepLinkURL()
        {
            // First argument containing "://"; null when none has one.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (arg.Contains("://"))
                {
                    return arg;
                }
            }
            return null;
        }
    }
}
