namespace Zenbedor.model
{
    using System.Collections.Generic;

    public class MainViewModel
    {
        public MainViewModel()
        {
        }

        public string baseDomain { get; private set; }

        public string baseURL { get; private set; }

        /// <summary>
        /// A list of pairs keeps insertion order and allows repeated keys, which a dictionary would
        /// not.
        /// </summary>
        public List<KeyValuePair<string, string>> parameters { get; set; }

        public string paymentSessionBaseURL { get; private set; }

        public string serviceID { get; set; }

        public string serviceSecret { get; set; }

        public int showSuccessSeconds { get; private set; }

        public string URL { get; private set; }

        public void AddParameter(string key, string value)
        {
        }
    }

    /// <summary>
    /// Both properties stay null until they are set after construction.
    /// </summary>
    public class Parameters
    {
        public Parameters()
        {
        }

        public string key { get; set; }

        public string value { get; set; }
    }
}
