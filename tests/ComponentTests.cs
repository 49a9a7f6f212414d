/*
 * Runs single components through Run.Host scripts and checks the text log that comes back. The
 * components are a result screen's share taps and coin total, a full-screen fade's three modes, an
 * editor scroll button held down, and FadeManager's fade and load calls. Each script step sets a
 * preference or session value, loads a scene, waits, dumps the scene, touches, or sends a message
 * to an object.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Unlike the other test classes, this keeps the text before the first dump at index 0 and does
    /// not cut the sections, so d[n] holds the nth dump plus every log line up to the next one.
    /// </summary>
    static string[] Dumps(string log) { return log.Split("--- dump"); }

    [Fact]
    public void EveryLineShareAddsTheRewardFaceBookOpensItsUrlAndTheClearEffectEndsAtItsEventFrame()
    {
        using (var run = new Run())
        {
            var o = run.Host("int:総コイン=500", "int:tweetcoin=100", "str:lineurl=http://store/app", "session:ステージクリア=true",
                "session:取得コイン=10", "Result", "wait:0.68", "dump", "wait:0.02", "dump",
                "touch:240,100,Began", "touch:240,100,Ended", "touch:250,90,Began", "touch:500,90,Ended", "touch:100,100,Began", "touch:240,100,Ended",
                "touch:400,100,Began", "touch:400,100,Ended");
            var d = Dumps(o);
            Assert.Contains("sprite Clear/ClearEffect = クリア", d[1]);
            Assert.DoesNotContain("ClearEffect", d[2]);
            Assert.Equal(2, Regex.Matches(o, @"sound: 決定音\n.*open url: " + Regex.Escape(run.Server.Url) + "/line/%e3%80%90.*%0aURL%e2%87%92\\+http%3a%2f%2fstore%2fapp\n").Count);
            Assert.Matches("sound: 決定音\n.*open url: " + Regex.Escape(run.Server.Url) + "/facebook\n", o);
            // Worked total: 500 stored, plus the session's 10, plus 100 for each of the two line
            // shares counted above, gives 710.
            Assert.Contains("prefs 総コイン = 710\n", d[3]);
        }
    }

    [Fact]
    public void Fade2DFadesInOutAndInOutCallingBackAFrameAfterEachFadeIn()
    {
        using (var run = new Run())
        {
            var o = run.Host("Result", "wait:1", "send:Fade2D/In/in", "wait:0.25", "dump", "wait:0.3", "send:Fade2D/Out/out", "wait:0.25", "dump",
                "wait:0.35", "send:Fade2D/InOut/io", "wait:0.5", "dump", "wait:0.1", "dump", "wait:0.5");
            var d = Dumps(o);
            // In is sent at 1.00 s, and its callback at 1.52 comes one frame after the 0.5 s fade
            // ends. Out, sent at 1.55, calls back at 2.07 the same way.
            Assert.Contains("sprite Fade = 黒 alpha 0.53", d[1]);
            Assert.Contains("[   1.52] callback: in", o);
            Assert.Contains("sprite Fade = 黒 alpha 0.47", d[2]);
            Assert.Contains("[   2.07] callback: out", o);
            Assert.Contains("sprite Fade = 黒\n", d[3]); // the screen stays covered until the callback
            Assert.Contains("[   2.67] callback: io", o);
            Assert.Contains("sprite Fade = 黒 alpha 0.87", d[4]);
            Assert.DoesNotContain("sprite Fade", d[5]);
            Assert.Equal(3, Regex.Matches(o, "callback").Count);
        }
    }

    [Fact]
    public void ScrollArrowMovesOnPressThenEveryQuarterSecondOfRealTimeUntilReleased()
    {
        using (var run = new Run())
        {
            var o = run.Host("--app", "editor", "MapEditor", "wait:0.1", "send:RightButton/OnPress/true", "wait:0.2", "dump", "wait:0.1", "dump",
                "wait:0.35", "send:RightButton/OnPress/false", "wait:0.5", "dump", "send:LeftButton/OnPress/true", "send:LeftButton/OnPress/false", "wait:0.5");
            var d = Dumps(o);
            // The steps are 64 wide, as the single left tap in d[4] shows. The press at 0.1 s
            // moves the cells from 32 to -32, repeats at 0.35 and 0.6 s bring them to -96 and
            // -160, and nothing moves after the release at 0.75 s.
            Assert.Contains("position Cells = (-32, 800, 0)", d[1]);
            Assert.Contains("position Cells = (-96, 800, 0)", d[2]);
            Assert.Contains("position Cells = (-160, 800, 0)", d[3]);
            Assert.Contains("position Cells = (-96, 800, 0)", d[4]);
        }
    }

    [Fact]
    public void FadeManagerFadesAndLoadsAsItsMethodsSay()
    {
        using (var run = new Run())
        {
            var o = run.Host("--app", "editor", "MapEditor", "wait:0.05",
                "send:FadeManager/SetFadeTexture", "dump", "send:FadeManager/HalfLoadLevel/0.5", "send:FadeManager/get_isFading", "wait:0.25", "dump",
                "wait:0.3", "send:FadeManager/get_isFading", "dump", "send:FadeManager/SetHalfTexture/true", "dump",
                "send:FadeManager/GraduallyBrightly/0.5", "wait:0.25", "dump", "wait:0.3", "send:FadeManager/get_isFading", "dump",
                "send:FadeManager/LoadLevel/Title/0.5/0.26/black", "send:FadeManager/get_isFading", "wait:0.5", "dump", "wait:0.3");
            var d = Dumps(o);
            Assert.Contains("sprite Fade = 黒\n", d[1]);
            Assert.Contains("returned: True", d[1]);
            Assert.Contains("sprite Fade = 黒 alpha 0.5\n", d[2]);
            Assert.Contains("returned: False", d[2]);
            // With 0.5, HalfLoadLevel takes the black cover from full, to alpha 0.5 at the 0.3 s
            // dump, to 0 by 0.6 s. SetHalfTexture(true) then puts it straight back at 0.5.
            Assert.Contains("sprite Fade = 黒 alpha 0\n", d[3]);
            Assert.Contains("sprite Fade = 黒 alpha 0.5\n", d[4]);
            Assert.Contains("sprite Fade = 黒 alpha 0.5\n", d[5]);
            Assert.Contains("returned: False", d[5]);
            Assert.DoesNotContain("sprite Fade", d[6]);
            Assert.Contains("returned: True", d[6]);
            Assert.Contains("sprite Fade = 黒 alpha 0.47\n", d[7]);
            // LoadLevel is sent at 1.15 s; its callback and the scene load share the 1.92
            // timestamp, with the callback logged first.
            Assert.Contains("[   1.92] callback: black\n[   1.92] scene loaded: Title", d[7]);

            Assert.Contains("[   0.02] scene loaded: Result", run.Host("MapEditor", "send:FadeManager/LoadLevel/Result", "wait:0.05"));
        }
    }
}
