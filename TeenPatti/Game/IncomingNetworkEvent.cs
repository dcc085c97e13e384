namespace TeenPatti.Game
{
    //network class for incoming network events

    public class IncomingNetworkEvent
    {
        public IncomingNetworkEventForGame m_event;
        /// <summary>
        /// Untyped payload; readers have to cast it to the type they expect.
        /// </summary>
        public object item;
    }
}
