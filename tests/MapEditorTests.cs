/*
 * Drives the map editor through host runs as scripted touches and messages, then checks printed
 * dumps, the saved StageData.txt and the play-test round trip. All three runs share one data
 * folder. The stage saved by the first run is the one the second run reloads and turns, and the
 * third run starts from that saved stage. The assertions depend on that order.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MapEditorTests
{
    /// <summary>
    /// Sets the two stage pickers to 3 and 2, which the saves below file as Stage03-2.
    /// </summary>
    static readonly string[] Stage32 = { "send:StageLeft/set_value/3", "send:StageRight/set_value/2" };

    static string[] Editor(params object[] actions)
    {
        // Flattens each action after the editor app switch, whether it is a string or a string
        // array; any other argument type throws on the cast.
        return new[] { "--app", "editor" }.Concat(actions.SelectMany(a => a as string[] ?? new[] { (string)a })).ToArray();
    }

    [Fact]
    public void EditsSavesAndPlaysTheStageThenComesBack()
    {
        using (var run = new Run())
        {
            var file = Path.Combine(run.Data, "StageData.txt");
            // A known stage of 240 cells with block ids 2 and 99 first, so that d[1] can show how
            // they are drawn before Stage32 switches stages.
            File.WriteAllText(file, "Stage01-1=2-0,0,0$99-0,0,0" + string.Concat(Enumerable.Repeat("$0-0,0,0", 238)));
            var edit = run.Host(Editor("MapEditor", "wait:0.05", "dump", Stage32, "touch:32,352,Began", "touch:96,352,Moved", "touch:160,352,Moved",
                "touch:224,352,Moved", "touch:288,352,Moved", "touch:288,352,Moved", "send:MapEditor/SetBlock/ブロック01", "dump",
                "send:MapEditor/Rotation", "send:MapEditor/FlipHorizontal",
                "touch:32,352,Began", "send:MapEditor/InitRotation", "touch:288,352,Began", "send:MapEditor/SetBlock/ブロック00",
                "touch:32,416,Began", "send:MapEditor/SetBlock/ブロック80", "touch:224,416,Began", "send:MapEditor/SetBlock/ブロック24",
                "dump", "send:MapEditor/SetBlock/ブロック19", "dump", "send:MapEditor/PlayGame", "wait:1", "send:Player/OnMove/Right", "wait:3"));
            // Piece n holds the output from the n-th dump marker to the next one; piece 0 is
            // everything before the first.
            var d = edit.Split("--- dump");
            // Cell 0 shows ブロック02, and the id 99 in cell 1 shows as ブロック00.
            Assert.Contains("sprite Cells/Cell_0 = ブロック02\nsprite Cells/Cell_1 = ブロック00\n", d[1]);
            Assert.Contains("sprite Cells/Cell_0 = ブロック00\n", d[2]);
            // The drag from x 32 to 288 selects five cells, 210 to 214, as the saved cells
            // confirm.
            Assert.Equal(5, Regex.Matches(d[2], "sprite Cells/Select = 選択").Count);
            Assert.Contains("sprite Cells/Cell_214 = ブロック01\nsprite Cells/Cell_215 = ブロック00", d[2]);
            Assert.Single(Regex.Matches(d[3], "Cells/Select"));
            // Buttons keeps only tab lines, so this checks three adjacent buttons: the block just
            // set (24) reads off and 19 reads on, and d[4] shows them swapped after 19 is set.
            Assert.Contains("button Tabs/Blocks/ブロック80 off\nbutton Tabs/Blocks/ブロック19 on\nbutton Tabs/Blocks/ブロック24 off", Buttons(d[3]));
            Assert.Contains("button Tabs/Blocks/ブロック80 off\nbutton Tabs/Blocks/ブロック19 off\nbutton Tabs/Blocks/ブロック24 on", Buttons(d[4]));
            var saved = File.ReadAllText(file).Split('&');
            Assert.StartsWith("Stage01-1=2-0,0,0$99-0,0,0$", saved[0]);
            var cells = saved[1].Substring("Stage03-2=".Length).Split('$');
            Assert.Equal(240, cells.Length);
            // Cell 210 lost its turn through InitRotation, while 211 keeps Rotation plus
            // FlipHorizontal as 180 on y and 90 on z. Cell 214 was reset by ブロック00, and ブロック19
            // replaced ブロック24 at 183.
            Assert.Equal(new[] { "80-0,0,0", "19-0,0,0", "1-0,0,0", "1-0,180,90", "0-0,0,0" }, new[] { cells[180], cells[183], cells[210], cells[211], cells[214] });
            // 240 cells minus the six set ones: 180, 183 and 210 to 213.
            Assert.Equal(234, cells.Count(c => c == "0-0,0,0"));
            // d[5] is one past the four dump actions, so it relies on one more dump in the output
            // after them; by then PlayGame has put the edited stage and level into the session.
            Assert.Contains("session プレイステージ = Stage03-2\nsession ランク", d[5]);
            Assert.Contains("session ステージLv = 1\n", d[5]);
            Assert.Matches("(?s)scene loaded: Game.*sound: ゴール.*scene loaded: MapEditor", edit);

            // a saved rotation comes back with the stage: turned once more it is saved as 180 on z
            run.Host(Editor("MapEditor", "wait:0.05", Stage32, "touch:96,352,Began", "send:MapEditor/Rotation", "send:MapEditor/DataCreate"));
            Assert.Equal("1-0,180,180", File.ReadAllText(file).Split('&')[1].Split('$')[211]);

            // Presets the session stage, so the Game run logs Stage03-2 and OnStageSelect loads
            // MapEditor again.
            var play = run.Host(Editor("session:プレイステージ=Stage03-2", "MapEditor", "wait:0.05", Stage32, "send:MapEditor/AllDelete",
                "send:MapEditor/TabControl/Gimmicks", "send:MapEditor/LeftMove", "dump", Enumerable.Repeat("send:MapEditor/RightMove", 21).ToArray(),
                "touch:32,800,Began", "send:MapEditor/SetBlock/ブロック02", "dump", "send:EditorToPlay/OnTap", "wait:0.2", "dump", "wait:1.2",
                "send:GameManager/OnStageSelect", "wait:1"));
            d = play.Split("--- dump");
            Assert.Contains("position Cells = (32, 800, 0)", d[1]);
            Assert.Contains("sprite Cells/Cell_210 = ブロック00\n", d[1]);
            Assert.DoesNotContain("Tabs/Blocks", d[1]);
            Assert.Contains("uisprite Tabs/Gimmicks/ブロック15 = ブロック15", d[1]);
            // LeftMove leaves the view at x 32. The 21 RightMove steps end at -1248, a shift of
            // 1280, after which a touch at x 32 lands on Cell_20.
            Assert.Contains("position Cells = (-1248, 800, 0)", d[2]);
            Assert.Contains("sprite Cells/Cell_20 = ブロック02", d[2]);
            // 0.2 s after EditorToPlay, the fade sprite is at alpha 0.8.
            Assert.Contains("sprite Fade = 黒 alpha 0.8", d[3]);
            Assert.Matches("(?s)scene loaded: Game.*Log: Stage03-2\n.*send: GameManager/OnStageSelect.*scene loaded: MapEditor", play);
        }
    }

    static string Buttons(string dump) { return string.Join("\n", dump.Split('\n').Where(l => l.StartsWith("button Tabs"))); }
}
