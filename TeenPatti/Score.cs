/// <summary>
/// Score of the batsman in the current game
/// </summary>
public class Score
{
    /// <summary>
    /// Plain counters; nothing here keeps balls, over and wickets consistent.
    /// </summary>
    public int score;
    public int perShotScore;
    public int balls;
    public int over;
    public int fours;
    public int wickets;
    public float time;
}
