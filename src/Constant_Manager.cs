/// <summary>
/// The score server's base address; the scripts append "create", "leaderboard" and "score".
/// </summary>
public static class Constant_Manager {
    public const string API_URL = "http://localhost:5187/";
}
