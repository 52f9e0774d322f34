/// <summary>
/// One line of a high-score list: the player's name, contact details and score.
/// </summary>
[System.Serializable]
public class ScoreEntry
{
    public string name = string.Empty;
    public string email = string.Empty;
    public string phone = string.Empty;
    public string company = string.Empty;
    public float score;
}
