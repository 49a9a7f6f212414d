/*
 * Runs the title scene against the test server: first launch makes a 16-digit hash, counts one
 * login and saves the served stages. Start goes to the prologue once and to the stage map after
 * that. Later runs check a failing server and a stage answer with a trailing newline, all in one
 * data folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
    const string Stages = "Stage01-1=80-0,0,0$0-0,0,0&Stage01-2=0-0,0,0";

    [Fact]
    public void FirstLaunchCountsLoginDownloadsStagesAndStartGoesToPrologueOnce()
    {
        // The served text ends in '&', which the saved StageData.txt drops, as the check below
        // shows.
        using (var run = new Run(Stages + "&"))
        {
            var first = run.Host("Title", "wait:3");
            var hash = Regex.Match(first, @"prefs hash = (\d{16})\n").Groups[1].Value;
            Assert.NotEmpty(hash);
            Assert.Equal(Stages, File.ReadAllText(Path.Combine(run.Data, "StageData.txt")));
            Assert.Contains("music: タイトル", first);
            Assert.DoesNotContain("sprite Fade", first);

            var start = run.Host("Title", "wait:1", "send:Title/OnStart/StartButton", "wait:1");
            Assert.Contains("prefs プロローグ = 1", start);
            Assert.Contains("scene loaded: Prologue", start);

            var again = run.Host("Title", "wait:1", "send:Title/OnStart/StartButton", "wait:1");
            Assert.Contains("prefs hash = " + hash, again);
            Assert.Contains("scene loaded: StageSelect", again);
            // Three title runs produce one login count.
            Assert.Single(Regex.Matches(run.ServerLog.ToString(), "count type=日別ログインカウント"));

            // The second --server in the args points requests at a path that answers 404, and the
            // older ログイン日 makes the login count go out again. The saved stages stay as they were.
            var gone = run.Host("--server", run.Server.Url + "/gone", "str:ログイン日=2000-01-01", "Title", "wait:2");
            Assert.Equal(2, Regex.Matches(gone, "エラー : 404").Count); // the stage download and the login count
            Assert.Contains("music: タイトル", gone);
            Assert.Equal(Stages, File.ReadAllText(Path.Combine(run.Data, "StageData.txt")));

            // a stage answer ending in '&' and a newline is saved as it came, and still loads
            File.WriteAllText(run.StageFile, "Stage01-1=" + string.Join("$", Enumerable.Repeat("1-0,0,0", 240)) + "&\n");
            run.Host("Title", "wait:1");
            // The saved answer loads in Game without an exception.
            var game = run.Host("session:プレイステージ=Stage01-1", "Game", "wait:0.1");
            Assert.DoesNotContain("Exception", game);
            Assert.Contains("Log: Stage01-1\n", game);
        }
    }
}
