/// <summary>
/// Subclass of GeneralEvents that adds no members of its own.
/// </summary>
public class WP8EventSubscription : GeneralEvents {
}
