/// <summary>
/// Shared string constants for tags and animator parameter names used across the cricket scripts.
/// It also holds the two integer values for the wicket animator's "out" parameter, 1 for out and 2
/// for back to idle, and the name of the bowler animator's "bowlerstate" integer.
/// </summary>
public class CricketHelper
{
    public const string tag_bowlerActionTrigger = "bowlerActionTrigger";
    public const string tag_bowlerThrowTrigger = "bowlerThrowTrigger";

    public const string animator_bowlerTriggerParameter = "bowlerstate";

    public const string animator_wicketAnimatorParameterName = "out";
    public const int animator_wicketAnimatorParameterOut = 1;
    public const int animator_wicketAnimatorParameterBackToIdeal = 2;

    public const string tag_ballAttachToBowler = "ballAttachToBowler";

    public const string tag_gameController = "Controller";
    public const string tag_FrameworkController = "GameController";
    public const string tag_wickets = "wicket";
    public const string tag_ball = "ball";
    public const string tag_card = "card";
    public const string tag_card_UI_name = "card";
    public const string tag_top_dot = "dot";

    public const string tag_ScreenController = "ScreenController";
}
