// Stand-in for the game's score server (https://scores.example/api/...), answering in this process.
// It keeps the posted scores in memory and checks no signature.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

public static class ScoreServer {
    public static List<JsonElement> posted = new();

    // The answer's text, or null for an unknown address.
    public static string Answer(string url, Dictionary<string, string> fields) {
        switch (new Uri(url).AbsolutePath) {
            case "/api/score":
                posted.Add(JsonDocument.Parse(Convert.FromBase64String(fields["data"])).RootElement);
                return "OK";
            case "/api/leaderboard":
                if (posted.Count == 0) {
                    return string.Empty;
                }
                var rows = posted
                    .OrderByDescending(score => float.Parse(score.GetProperty("SCORE").GetString(), CultureInfo.InvariantCulture))
                    .Select(score => new { NAME = score.GetProperty("NAME").GetString(), SCORE = score.GetProperty("SCORE").GetString() });
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(rows)));
            default:
                return null;
        }
    }
}
