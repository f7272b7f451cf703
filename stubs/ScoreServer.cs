// Stand-in for the game's score server: an HttpListener on this machine, keeping its state in
// memory, answering the form posts "create", "score" and "leaderboard".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public static class ScoreServer
{
    static HttpListener listener;
    static readonly List<(string id, string username)> players = new List<(string, string)>();
    static readonly Dictionary<(string id, string mode), long> best = new Dictionary<(string, string), long>();

    /// <summary>Starts listening at that address, once for the process.</summary>
    public static void Start(string address)
    {
        if (listener != null)
            return;
        listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>Stops listening, as a server that is down, until Start is called again.</summary>
    public static void Stop()
    {
        listener.Close();
        listener = null;
    }

    static async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            byte[] reply = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Answer(context.Request.Url.Segments.Last(), HttpUtility.ParseQueryString(body))));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }

    static object Answer(string action, NameValueCollection form)
    {
        if (action == "create")
        {
            string id = (players.Count + 1).ToString();
            players.Add((id, form["username"]));
            return new { data = new { id, username = form["username"] } };
        }
        if (action == "score")
        {
            var key = (form["player_id"], form["game_mode"]);
            best[key] = Math.Max(best.GetValueOrDefault(key), long.Parse(form["score"]));
            return new { data = new { player_id = key.Item1, game_mode = key.Item2, score = best[key] } };
        }
        // leaderboard: every registered player, best first (0 where none was posted)
        var ranked = players.Select(p => new { p.id, p.username, score = best.GetValueOrDefault((p.id, form["game_mode"])) })
            .OrderByDescending(p => p.score).Select((p, index) => new { p.id, position = index + 1, p.username, p.score }).ToList();
        return new
        {
            user_position = ranked.Where(p => p.id == form["player_id"]).Select(p => new { p.position, p.username, p.score }),
            leaderboard = ranked.Select(p => new { p.position, p.username, p.score })
        };
    }
}
