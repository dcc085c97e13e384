// Stand-in of the Flurry analytics wrapper's FlurryParameters: the parameter maps the game adds its
// event data to. Nothing is sent to Flurry, so the maps start empty.
using System.Collections.Generic;

public static class FlurryParameters
{
    public static Dictionary<string, string> getMainPanelParams()
    {
        return new Dictionary<string, string>();
    }

    public static Dictionary<string, string> getLoginFlurryParams()
    {
        return new Dictionary<string, string>();
    }
}
