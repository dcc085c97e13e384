using System;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// GetCurrentQuality should only be read after HasQuality returns true.
    /// </summary>
    public interface NetworkSession
    {

        /// <summary>
        ///  Returns true if the quality indicator is available, e.g. when an active
        //  session exists.
        /// </summary>
        /// <returns></returns>
        Boolean HasQuality();

        /// <summary>
        //        Returns the current session quality estimate.
        /// </summary>
        /// <returns></returns>        
        float GetCurrentQuality();
    }
}
