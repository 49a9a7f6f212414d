// The MapEditor scene: the cell prefab (MapCell, block sprite, 2D collider tagged Cell) and the
// selection frame, the cells' parent (top-left cell at (32, 800), ten columns on screen), the palette
// tabs of sprites ブロックNN (player start 80 and goals 19, 24 as buttons), the stage number popup lists
// (joined to StageNumberChange), the FadeManager with its black sprite, the EditorToPlay button and the
// AdManager.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void MapEditor()
    {
        var setting = Build.Settings<StageSetting>("StageSetting.json");
        var tabs = new[] { ("Blocks", new[] { 0, 1, 2, 3, 20, 29, 80, 19, 24 }), ("Gimmicks", setting.GimmickID) };
        var c = Sprites(tabs.SelectMany(t => t.Item2).Select(BlockSprite).Append("選択").ToArray());

        MainCamera();
        Ads();
        var prefabs = Build.Prefabs();
        var cell = Build.Obj("Cell", prefabs);
        cell.tag = "Cell";
        cell.Add<MapCell>().block = Sprite(cell, c, "ブロック00");
        cell.Add<BoxCollider2D>().size = new Vector2(64f, 64f);
        Sprite(Build.Obj("Select", prefabs), c, "選択");

        var contents = Build.Obj("Tabs");
        var buttons = tabs.SelectMany((t, i) =>
        {
            var tab = Build.Obj(t.Item1, contents);
            tab.SetActive(i == 0);
            return t.Item2.Select(id =>
            {
                var p = Build.Obj(BlockSprite(id), tab);
                p.Add<UISprite>().spriteName = p.name;
                return id == 80 || id == 19 || id == 24 ? p.Add<UIButton>() : null;
            }).ToArray();
        }).Where(b => b != null).ToArray();

        var editor = Build.Obj("MapEditor").Add<MapEditor>().Set("setting", setting);
        editor.target = Build.Obj("Cells", null, 32f, 800f).transform;
        Build.Tracked.Add(editor.target.gameObject);
        editor.cell = cell;
        editor.tapselect_prefab = prefabs.transform.Find("Select").gameObject;
        editor.blocks = new global::MapEditor.Blocks { player = buttons[0], goal = new[] { buttons[1], buttons[2] } };
        editor.tab_contents = new global::MapEditor.TabContents { contents = contents.transform };
        foreach (var (name, count) in new[] { ("StageLeft", 10), ("StageRight", 4) })
        {
            var list = Build.Obj(name).Add<UIPopupList>();
            list.items = Enumerable.Range(1, count).Select(n => n.ToString()).ToList();
            list.onChange.Add(new EventDelegate(editor, "StageNumberChange"));
        }

        var fade = Build.Obj("FadeManager").Add<FadeManager>();
        fade.blackTexture = Fade();
        fade.blackTexture.gameObject.SetActive(false);
        Build.Obj("EditorToPlay").Add<EditorToPlay>().gameObject.Add<UIButton>();
        EditorParts(editor);
    }

    static string BlockSprite(int id) { return "ブロック" + id.ToString("d2"); }
}
