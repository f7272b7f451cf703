/// <summary>
/// The plain records that MenuController fills from the score server's replies.
/// </summary>
public class Data {
    public string id;
    public string username;
}

public class UserPosition {
    public string position;
    public string username;
    public string score;
}

public class Leaderboard {
    public string position;
    public string username;
    public string score;
}
