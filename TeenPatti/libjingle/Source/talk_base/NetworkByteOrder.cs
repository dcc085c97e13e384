namespace libjingle.Source.talk_base
{
    /// <summary>
    /// ORDER_NETWORK is zero, so an unset value means network byte order.
    /// </summary>
    public enum NetworkByteOrder
    {
        ORDER_NETWORK,  // Network byte order
        ORDER_HOST      // Host byte order
    };
}
