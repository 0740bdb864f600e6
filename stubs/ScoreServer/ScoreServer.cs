// Stand-in for the game's score server (wars/getScores.php and wars/addScore.php): the three team
// totals, kept while it runs, on ASP.NET's own web server; start it bound to 127.0.0.1 with --urls.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class ScoreServer
{
    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    public static WebApplication Start(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        WebApplication app = builder.Build();
        string[] tables = { "team_red", "team_blue", "team_yellow" };
        int[] totals = new int[3];

        app.MapGet("/wars/getScores.php", () =>
        {
            lock (totals)
            {
                return string.Join(",", totals);
            }
        });

        app.MapPost("/wars/addScore.php", (HttpRequest request) =>
        {
            int team = request.HasFormContentType ? Array.IndexOf(tables, (string)request.Form["table"]) : -1;
            if (team < 0 || !int.TryParse(request.Form["score"], out int score))
            {
                return Results.BadRequest();
            }
            lock (totals)
            {
                totals[team] += score;
            }
            return Results.Ok();
        });

        app.Start();
        return app;
    }
}
