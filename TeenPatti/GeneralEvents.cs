/// <summary>
/// Base of the store event subscriptions (AndroidEventsSubscription, WP8EventSubscription):
/// hooks the platform's billing events up to an OpenIABTest and passes its calls on to the platform.
/// A platform without billing keeps these empty bodies.
/// </summary>
public abstract class GeneralEvents
{
    /// <summary>
    /// Pair this with unRegisterEvents. The base bodies do nothing, so either can be called on any
    /// platform.
    /// </summary>
    public virtual void registerEvents()
    {
    }

    public virtual void unRegisterEvents()
    {
    }

    public virtual void consumeProduct(string sku)
    {
    }

    public virtual void init(string publicKey)
    {
    }
}
