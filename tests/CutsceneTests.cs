/*
 * Plays the Prologue and the two Tutorial scenes to their ends and checks what they log: the order
 * of sounds and music, how many typing sounds play, and the scene that follows. Each scene is also
 * skipped mid-line, and Skipped checks that every skip ends the same way.
 */
using System.Text.RegularExpressions;
using Xunit;

public class CutsceneTests
{
    static int Letters(string log) { return Regex.Matches(log, "sound: 文字送り").Count; }

    // skipped at 5 s while a line types: no more letters, window hidden, button off, 2 s fade
    static void Skipped(string log)
    {
        // (?s) lets the dot cross lines, so no typing sound may appear anywhere after the skip
        // message.
        Assert.DoesNotMatch("(?s)OnSkip.*文字送り", log);
        Assert.DoesNotContain("label TextWindow", log);
        Assert.Contains("button SkipButton off", log);
        Assert.Matches(@"\[   7\.\d\d\] scene loaded: StageSelect", log);
    }

    [Fact]
    public void PrologueRunsItsChainToTutorial1AndSkipFromTheHintMenuGoesToStageSelect()
    {
        using (var run = new Run())
        {
            var log = run.Host("Prologue", "wait:11.5", "dump", "wait:0.5", "dump", "wait:13", "dump", "wait:33.5", "dump", "wait:16.5");
            Assert.Contains("label TextWindow/NameBox/NameLabel = \"魔王\"\nlabel TextWindow/TextLabel = \"くっくっく…\\nついに究極の魔法が完成した。\"", log);
            // 12 letters 3 frames apart 0.5 s after the window opens, 1.5 s hold, 0.5 s to the mask
            Assert.Matches(@"\[   3\.52\] sound: レベルアップ\n\[   4\.05\] sound: 文字送り\n(.*\n){10}\[   4\.60\] sound: 文字送り\n", log);
            // The whole chain must log these markers in this order, ending in the Tutorial1 load
            // within the 75 s of waits above.
            Assert.Matches("(?s)サンダー.*レベルアップ.*music: オープニング1.*速報.*呪いの魔法.*地震.*反射.*music stop.*オープニング2.*カエレポート.*music stop.*scene loaded: Tutorial1", log);
            Assert.Equal(351, Letters(log));
            Assert.Contains("sprite OP2/MinisterRoom/Minister = 大臣待機", log);
            Assert.Contains("sprite OP2/Blowoff = カエレポート", log);
            Assert.Matches("sprite OP2/Attention = 速報 alpha 0.53\n(.|\n)*sprite OP2/Attention = 速報 alpha 0.47\n", log);
            Assert.Contains("label TextWindow/NameBox/NameLabel = \"魔王\"\nlabel TextWindow/TextLabel = \"勇者をか弱い娘にして\"",
                run.Host("Prologue", "send:Devil/OnFront", "wait:0.5"));

            var skip = run.Host("session:ヒントボタン=1", "Prologue", "wait:5", "send:OP/OnSkip/SkipButton", "wait:0.1", "dump", "wait:2");
            Assert.Contains("sound: 決定", skip);
            Skipped(skip);
            Assert.Contains("session ヒントボタン = 0", skip);
        }
    }

    /// <summary>
    /// Each row gives the scene, the seconds to wait for its chain to finish, its typing-sound
    /// count, and a regex of events that must precede the StageSelect load.
    /// </summary>
    [Theory]
    [InlineData("Tutorial1", 163, 982, "(?s)ダメージ.*ダメージ.*music: チュートリアル.*ゲット.*music stop")]
    [InlineData("Tutorial2", 56, 277, "(?s)music: チュートリアル.*ゲット.*music stop")]
    public void TutorialRunsItsChainToStageSelectAndSkipFadesThere(string scene, int end, int letters, string order)
    {
        using (var run = new Run())
        {
            var log = run.Host(scene, "wait:" + end);
            Assert.Matches(order + @".*\n\[ *\d+\.\d\d\] scene loaded: StageSelect", log);
            Assert.Equal(letters, Letters(log));

            // The skip message goes to the object named after the scene.
            var skip = run.Host(scene, "wait:5", "send:" + scene + "/OnSkip/SkipButton", "wait:0.1", "dump", "wait:2");
            Skipped(skip);
        }
    }
}
