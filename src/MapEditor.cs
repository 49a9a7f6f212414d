/*
 * Map editor scene controller. It builds a fixed grid of MapCell objects, lets touches select
 * cells, and applies block, rotation and flip changes to the selected cells. It saves and loads
 * stages as text through DataFile. Cells are created once in Awake, and each cell's list index
 * equals its CellID. The selection is a separate list of frame objects keyed by CellID. Stage data
 * for the number chosen in the two popups is stored under "Stage" plus StageNumber, as one
 * "id-x,y,z" entry per cell joined by '$'.
 */
using UnityEngine;
using System.Collections.Generic;

//マップエディタで使うビルド後に不要なスクリプト
public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Supplies the column count, which sets both the grid width and the scroll limit.
    /// </summary>
    [SerializeField]
    private StageSetting setting;

    //セルの親
    public Transform target;

    //1マス
    public GameObject cell;

    //タッチ選択の枠
    public GameObject tapselect_prefab;

    //セルのリスト
    private List<MapCell> celllist = new List<MapCell>();

    //選択されたセルのリスト
    private List<SelectBlock> tapselect = new List<SelectBlock>();

    [System.Serializable]
    public class SelectBlock
    {
        public SelectBlock(int id, Transform _transform)
        {
            this.selectid = id;
            this.CacheTransform = _transform;
        }

        public int selectid { get; private set; }
        public Transform CacheTransform { get; private set; }
    }

    [System.Serializable]
    public class Blocks
    {
        public UIButton player;

        public UIButton[] goal;
    }
    /// <summary>
    /// Buttons that CheckBlock disables once their block is on the grid.
    /// </summary>
    public Blocks blocks;

    [System.Serializable]
    public class TabContents
    {
        public Transform contents;
    }
    public TabContents tab_contents;

    /// <summary>
    /// Counts 64-unit scroll steps taken to the right, kept between 0 and Column - 10.
    /// </summary>
    private int move_count; //画面の移動量
    private Vector3 movedir;

    public string StageNumber
    {
        get
        {
            var res = new System.Text.StringBuilder();
            // Example: stage_number {3, 2} gives "03-2"; only the first part is zero padded.
            res.Append(stage_number[0].ToString("d2"));
            res.Append("-");
            res.Append(stage_number[1].ToString());
            return res.ToString();
        }
    }

    private bool movetap; //移動処理
    /// <summary>
    /// Index 0 is set from the "Left" popup and index 1 from the "Right" popup.
    /// </summary>
    private int[] stage_number = new int[2]; //編集中のステージ番号


    void Awake()
    {
        int idnum = 0;

        // The grid is 8 rows by Column columns, with cells 64 units apart and rows going downward.
        // IDs run row by row, so with 30 columns the cell in row 1, column 2 gets ID 32, matching
        // its list index.
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < setting.Column; j++)
            {
                var dummyObj = PublicMethod.PrefabMake(cell).GetComponent<MapCell>();

                dummyObj.CellID = idnum;
                dummyObj.Parent = target;
                dummyObj.LocalPosition = new Vector3(j * 64, i * -64, 0);
                celllist.Add(dummyObj);

                idnum++;
            }
        }

    }

    void Start()
    {
        //ファイルの作成と読み込み
        DataFile.DataLoad(Application.persistentDataPath + "/StageData.txt");
    }

    void Update()
    {
        UpdateButton();
    }

    void DeviceTap()
    {
        //入力数
        var tapcount = Input.touches.Length;

        //タッチされていない
        if (Input.touches.Length == 0) return;

        //タッチ数
        for (int i = 0; i < tapcount; i++)
        {
            Touch t = Input.GetTouch(i);
            //3D上の座標を2Dに変換(touchは2Dのため)
            Vector3 cp = Camera.main.ScreenToWorldPoint(t.position);
            //オブジェクトを検索
            Collider2D c = Physics2D.OverlapPoint(cp);
            //見つけた
            if (c != null)
            {
                // The ray hit, not the overlap result, decides which cell is handled, and only
                // colliders tagged "Cell" react.
                var obj = Physics2D.Raycast(cp, -Vector2.up);
                if (obj.collider.tag == "Cell")
                {
                    //押し始め
                    if (t.phase == TouchPhase.Began)
                        ButtonDown(obj.transform);
                    //移動
                    else if (t.phase == TouchPhase.Moved)
                        ButtonMove(obj.transform);
                    //放した
                    else if (t.phase == TouchPhase.Ended)
                        ButtonUp(obj.transform);
                }
            }
        }
    }

    void UpdateButton()
    {
        DeviceTap();
    }

    public void PlayGame()
    {
        // Saves the grid first, so the stored data holds the current layout before the scene
        // changes.
        DataCreate();
        Session.SetString("プレイステージ", "Stage" + StageNumber);
        // The level is stored one below the second stage number, so "03-2" gives level 1.
        Session.SetInt("ステージLv", stage_number[1] - 1);
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// 入力開始
    /// </summary>
    /// <param name="other"></param>
    private void ButtonDown(Transform other)
    {
        // A new touch replaces the whole selection with the touched cell.
        InitSelect();
        Select(other);
    }

    public void InitSelect()
    {
        for (int n = 0; n < tapselect.Count; n++)
        {
            // Each frame object is destroyed before the list is cleared, so no frames are left on
            // screen.
            Destroy(tapselect[n].CacheTransform.gameObject);
        }
        tapselect.Clear();   
    }

    /// <summary>
    /// 入力移動
    /// </summary>
    /// <param name="other"></param>
    private void ButtonMove(Transform other)
    {
        var mapcell = other.GetComponent<MapCell>();
        for (int i = 0; i < tapselect.Count; i++)
        {
            if (tapselect[i].selectid == mapcell.CellID)
                return;
        }
            // Dragging adds each new cell passed over and keeps the earlier ones selected.
            Select(other);
    }
    private void Select(Transform other)
    {
        var mapcell = other.GetComponent<MapCell>();
        //選択枠の生成部
        var child = PublicMethod.PrefabMake(tapselect_prefab).transform;
        // The frame shares the cell's parent, so it scrolls with the grid, and it moves one unit
        // toward the camera so it draws in front.
        child.parent = other.parent;
        child.position = other.position;
        child.localPosition += Vector3.back;
        child.localScale = Vector3.one;
        child.GetComponent<tk2dSprite>().scale = Vector3.one * 6.4f;
        child.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;

        // Records the cell's ID rather than the cell itself, because later edits match cells by
        // ID.
        tapselect.Add(new SelectBlock(mapcell.CellID, child));
    }

    /// <summary>
    /// 入力解除
    /// </summary>
    /// <param name="other"></param>
    private void ButtonUp(Transform other)
    {
    }

    public void LeftMove()
    {
        move_count--;
        // At 0 the count is reset to 0 and the grid stays put; otherwise the grid shifts 64 units
        // right.
        if (move_count < 0)
        {
            move_count = 0;
            return;
        }
        target.position += Vector3.right * 64;
    }

    public void RightMove()
    {
        move_count++;
        // With 30 columns, the count stops at 20, and further presses change nothing.
        if (move_count > setting.Column - 10)
        {
            move_count = setting.Column - 10;
            return;
        }
        target.position += Vector3.left * 64;
    }

    public void StageNumberChange(UIPopupList popuplist)
    {
        // The popup's name decides which part changes; any other name changes neither part but
        // still reloads.
        if (popuplist.name.Contains("Left"))
        {
            stage_number[0] = System.Convert.ToInt32(popuplist.value);
        }
        else if (popuplist.name.Contains("Right"))
        {
            stage_number[1] = System.Convert.ToInt32(popuplist.value);
        }

        // Changing either part reloads the grid from the stored data for the new stage number.
        StageDataLoad();

    }

    void StageDataLoad()
    {
        var blockdata = DataFile.GetData("Stage" + StageNumber);
        // Each entry is "blockid-x,y,z", the layout DataCreate writes. For example, "12-0,180,90"
        // sets block 12 with Euler angles (0, 180, 90).
        var mapdata = blockdata.Split('$');

        // An empty first entry is treated as an empty stage, and every cell goes back to block 0.
        if (!string.IsNullOrEmpty(mapdata[0]))
        {
            // Entries are read by cell index, so the stored string needs at least one entry per
            // cell.
            for (int i = 0; i < celllist.Count; i++)
            {
                var s = mapdata[i].Split('-');
                var id = System.Convert.ToInt32(s[0]);
                celllist[i].SetBlock(id);
                var x = System.Convert.ToInt32(s[1].Split(',')[0]);
                var y = System.Convert.ToInt32(s[1].Split(',')[1]);
                var z = System.Convert.ToInt32(s[1].Split(',')[2]);
                celllist[i].Rotation = Quaternion.Euler(x,y,z);
            }
        }
        else
        {
            for (int i = 0; i < celllist.Count; i++)
            {
                celllist[i].SetBlock(0);
                celllist[i].Rotation = new Quaternion(0, 0, 0, 0);
            }
        }
        // Refreshes the player and goal buttons for the loaded layout.
        CheckBlock();
    }

    public void DataCreate()
    {
        var joindata = new System.Text.StringBuilder();

        for (int i = 0; i < celllist.Count; i++)
        {
            // Writes one entry per cell in list order, row 0 first, with the angles rounded to
            // whole degrees.
            joindata.Append(celllist[i].BlockID);
            joindata.Append("-");
            joindata.Append(Mathf.RoundToInt( celllist[i].Rotation.eulerAngles.x));
            joindata.Append(",");
            joindata.Append(Mathf.RoundToInt(celllist[i].Rotation.eulerAngles.y));
            joindata.Append(",");
            joindata.Append(Mathf.RoundToInt(celllist[i].Rotation.eulerAngles.z));
            joindata.Append("$");
        }

        // Removing the trailing '$' makes the split on load yield exactly one entry per cell.
        DataFile.SetData("Stage" + StageNumber, joindata.ToString().TrimEnd('$',' '));

        // Rewrites the whole data file after updating this stage's entry.
        DataFile.Create(Application.persistentDataPath + "/StageData.txt");
    }

    public void SetBlock(UISprite sprite)
    {
        // The id comes from the button's sprite name: "ブロック05" gives 5.
        var id = System.Convert.ToInt32(sprite.spriteName.Replace("ブロック", string.Empty));
        for (int i = 0; i < celllist.Count; i++)
        {
            for (int n = 0; n < tapselect.Count; n++)
            {
                if (celllist[i].CellID == tapselect[n].selectid)
                {
                    // Selected cells that already hold this block keep their rotation. Choosing
                    // block 0 also resets rotation.
                    if (celllist[i].BlockID != id)
                    {
                        if (id == 0)
                            celllist[i].Rotation = Quaternion.identity;
                        celllist[i].SetBlock(id);
                    }
                }
            }
        }
        // Placing or removing a block can enable or disable the player and goal buttons.
        CheckBlock();
    }

    public void AllDelete()
    {
        for (int i = 0; i < celllist.Count; i++)
        {
            celllist[i].SetBlock(0);
            celllist[i].Rotation = new Quaternion(0, 0, 0, 0);
        }
    }

    public void CheckBlock()
    {
        // Bits 0, 1 and 2 record whether any cell holds block 80, 19 or 24.
        int blockbit = 0;
        
        for (int i = 0; i < celllist.Count; i++)
        {
            if (celllist[i].BlockID == 80)
                blockbit = blockbit | (1 << 0);
            if (celllist[i].BlockID == 19)
                blockbit = blockbit | (1 << 1);
            if (celllist[i].BlockID == 24)
                blockbit = blockbit | (1 << 2);
        }

        // Each button is enabled only while its block is absent. For example, once a cell holds
        // 80, the player button stays disabled until that block is removed.
        blocks.player.isEnabled = !MyException.HasFlag(blockbit, 1 << 0);
        blocks.goal[0].isEnabled = !MyException.HasFlag(blockbit, 1 << 1);
        blocks.goal[1].isEnabled = !MyException.HasFlag(blockbit, 1 << 2);

    }

    public void Rotation()
    {
        for (int i = 0; i < celllist.Count; i++)
        {
            for (int n = 0; n < tapselect.Count; n++)
            {
                if (celllist[i].CellID == tapselect[n].selectid && celllist[i].BlockID != 0)
                {
                    var addangle = celllist[i].Rotation.eulerAngles;
                    // Adds 90 degrees around z. eulerAngles are reported between 0 and 360, so 270
                    // becomes 360, which wraps to 0. Cells holding block 0 are skipped.
                    addangle += Vector3.forward * 90;
                    if (addangle.z >= 360)
                        addangle.z = 0;
                    celllist[i].Rotation = Quaternion.Euler(addangle);
                    // The break ends the search through the selection for this cell once it has
                    // turned.
                    break;
                }
            }
        }
    }

    public void FlipHorizontal()
    {
        for (int i = 0; i < celllist.Count; i++)
        {
            for (int n = 0; n < tapselect.Count; n++)
            {
                if (celllist[i].CellID == tapselect[n].selectid && celllist[i].BlockID != 0)
                {
                    var addangle = celllist[i].Rotation.eulerAngles;
                    // Adds 180 degrees around y, so 180 becomes 360, which wraps to 0, and
                    // flipping twice restores the original.
                    addangle += Vector3.up * 180;
                    if (addangle.y >= 360)
                        addangle.y = 0;
                    celllist[i].Rotation = Quaternion.Euler(addangle);
                    break;
                }
            }
        }
    }

    public void InitRotation()
    {
        for (int i = 0; i < celllist.Count; i++)
        {
            for (int n = 0; n < tapselect.Count; n++)
            {
                if (celllist[i].CellID == tapselect[n].selectid)
                {
                    // Unlike Rotation and FlipHorizontal, this also resets selected cells that
                    // hold block 0.
                    celllist[i].Rotation = Quaternion.identity;
                    break;
                }
            }
        }
    }

    public void TabControl(GameObject contents)
    {
        //加えたばかりの今のコンテンツが選ばれた場合何もしない
        if (contents.activeSelf)
            return;

        // Hides every child under tab_contents.contents, then shows only the chosen one.
        foreach (Transform child in tab_contents.contents.transform)
        {
            MyException.SetActive(child, false);
        }

        contents.SetActive(true);
    }
}
