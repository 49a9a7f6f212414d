/*
 * Runs the Result and MagicOrb scenes with session values for a finished stage, then checks
 * labels, saved prefs, the scene that follows and what the test server logs. All runs share one
 * data folder, so coin totals and cleared stages carry from run to run. Each expected sum builds
 * on the previous run.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// The session of a cleared stage: 37 coins, 75 s, rank A, Stage02-3; the hash goes out with
    /// the play data.
    /// </summary>
    static readonly string[] Clear = { "str:hash=1234567890123456", "session:取得コイン=37", "session:クリアタイム=75",
        "session:スコア=12345", "session:ランク=A", "session:プレイステージ=Stage02-3" };

    /// <summary>
    /// Appends run-specific actions to a base list without changing it.
    /// </summary>
    static string[] With(string[] a, params string[] b) { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(a, b)); }

    [Fact]
    public void ResultAddsCoinsSavesClearSendsPlayDataAndLeaves()
    {
        using (var run = new Run())
        {
            var clear = run.Host(With(Clear, "session:ステージクリア=true", "int:総コイン=100", "str:クリアステージ=01-1", "Result", "wait:0.95", "dump", "wait:1", "dump",
                "send:Result/StageSelect", "wait:1"));
            var dumps = clear.Split("--- dump");
            // 75 seconds prints as 01:15.
            Assert.Contains("label Clear/ClearTime = \"01:15\"", dumps[1]);
            Assert.Contains("label Clear/Score = \"12345\"", dumps[1]);
            Assert.Contains("label Clear/Rank = \"A\"", dumps[1]);
            Assert.Contains("label Coin = \"37\"", dumps[1]);
            // 100 saved coins plus the 37 earned.
            Assert.Contains("prefs 総コイン = 137\n", dumps[1]);
            // The number part of the stage, 02-3, is appended to the saved list.
            Assert.Contains("prefs クリアステージ = 01-1,02-3\n", dumps[1]);
            Assert.Contains("prefs RetryCnt = 1\n", dumps[1]);
            Assert.DoesNotContain("sprite Fade", dumps[1]);
            Assert.DoesNotContain("AdFrame", dumps[1]);
            Assert.Contains("position AdFrame", dumps[2]);
            Assert.Contains("scene loaded: StageSelect", dumps[2]);
            Assert.Contains("session ステージクリア = False", dumps[3]);
            var log = run.ServerLog.ToString();
            // Play data carries the stage with an underscore and rank A as 4.
            Assert.Contains("play hash=1234567890123456 os=android version=104 username=名もなき魔王 stage=Stage02_3 rank=4 cleartime=75", log);
            Assert.Matches("count type=ステージ別クリアカウント .*stage=Stage02-3", log);

            // A repeat clear adds coins again (137 + 37) but does not list 02-3 twice.
            var again = run.Host(With(Clear, "session:ステージクリア=true", "Result", "wait:0.1"));
            Assert.Contains("prefs クリアステージ = 01-1,02-3\n", again);
            Assert.Contains("prefs 総コイン = 174\n", again);

            // With no ステージクリア in the session, the game-over panel shows and 7 more coins are
            // added. No play data is sent, so the server still holds two play posts.
            var over = run.Host("session:取得コイン=7", "Result", "wait:2", "dump", "send:Result/Retry", "wait:1");
            Assert.Contains("label Over/StopLabel = \"やめる\"", over);
            Assert.DoesNotContain("label Clear/", over);
            Assert.Contains("prefs 総コイン = 177\n", over);
            Assert.Contains("prefs RetryCnt = 3\n", over);
            Assert.Contains("scene loaded: Game", over);
            Assert.Equal(2, Regex.Matches(run.ServerLog.ToString(), " play hash=").Count);
        }
    }

    [Fact]
    public void MagicOrbBoxOpensOnceGivesOrbOrCoinsThenResult()
    {
        using (var run = new Run())
        {
            // Stage01-4 gives the fire orb, and after the box the scene moves on to Result, which
            // saves the clear.
            var orb = run.Host(With(Clear, "session:プレイステージ=Stage01-4", "MagicOrb", "wait:4", "dump", "wait:4"));
            var dumps = orb.Split("--- dump");
            Assert.Single(Regex.Matches(orb, "sound: 宝箱"));
            Assert.Contains("sprite Orb = オーブ(火)", dumps[1]);
            Assert.Contains("label TextWindow/Text = \"火のオーブを手に入れた\"", dumps[1]);
            Assert.Contains("scene loaded: Result", orb);
            Assert.Contains("prefs クリアステージ = 01-4\n", dumps[2]);
            Assert.Contains("label Clear/Rank = \"A\"", dumps[2]);
            Assert.Contains("stage=Stage01_4 rank=4 cleartime=75", run.ServerLog.ToString());

            Assert.Contains("sprite Orb = オーブ(氷)", run.Host("session:プレイステージ=Stage03-4", "MagicOrb", "wait:4"));

            // Stage02-4 gives coins instead of an orb: 5000 added to the 20 already in the
            // session.
            var coins = run.Host("session:取得コイン=20", "session:プレイステージ=Stage02-4", "MagicOrb", "wait:4");
            Assert.Contains("sprite Orb = 500G", coins);
            Assert.Contains("label TextWindow/Text = \"5000Gを手に入れた\"", coins);
            Assert.Contains("session 取得コイン = 5020", coins);
        }
    }
}
