/*
 * Builds the stage grid from saved text and drives it each frame. Create loads StageData.txt from
 * persistent storage, reads the entry for the session's play stage and spawns 8 rows of
 * setting.Column cells, 64 units apart, under frame. A gimmick ID yields a gimmick cell plus a
 * plain ID-0 cell in the same slot. EndInit and Run then walk the cells before the gimmicks, and
 * Run updates gimmicks only while their objects are active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ステージ生成用処理
/// </summary>
public class StageGenerator : MonoBehaviour
{
	[Header("ステージジェネレーター", "設定ファイル")]
	public string header;

    /// <summary>
    /// ステージ設定
    /// </summary>
    [SerializeField]
    private StageSetting setting;

    public string StageID { get; private set; }

    /// <summary>
    /// ブロック格納クラス
    /// </summary>
    [SerializeField]
    private BlockStorage blocks;

    /// <summary>
    /// 生成したブロック情報格納変数
    /// </summary>
    [HideInInspector]
    public List<BaseCell> cells = new List<BaseCell>();

	/// <summary>
    /// ギミック情報格納変数
    /// </summary>
    public List<BaseCell> gimmick = new List<BaseCell>();

    [Header("ステージジェネレーター", "アタッチするオブジェクト")]
	public string header1;

    /// <summary>
    /// ブロックのフレーム
    /// </summary>
    public Transform frame;

    /// <summary>
    /// 左の壁
    /// </summary>
    public Transform leftwall;

    /// <summary>
    /// 右の壁
    /// </summary>
    public Transform rightwall;

	/// <summary>
    /// 持ち時間
    /// </summary>
	public int LimitTime
	{
        get;
        private set;
	}

    /// <summary>
    /// プレイヤーの初期座標
    /// </summary>
    public Vector3 InitPos { get; private set; }

    private void Awake()
    {
    }

    public void Create()
    {
        // ファイルパス
        DataFile.DataLoad(Application.persistentDataPath + "/StageData.txt");

        Debug.Log(Session.GetString("プレイステージ"));

		StageID = Session.GetString("プレイステージ", "Stage01-1");

		// Each '$'-separated entry has the form id-rx,ry,rz: a block ID followed by three Euler
		// angles in degrees. An empty first entry falls back to the Stage01-1 data.
		var data = DataFile.GetData(StageID).Split('$');

		if (string.IsNullOrEmpty(data[0]))
		{
			data = DataFile.GetData("Stage01-1").Split('$');
		}

        leftwall.position = new Vector3(frame.position.x - 32, 0, 0);
        int count = 0;
        for (int y = 0; y < 8; y++)
        {
            for (int x = 0; x < setting.Column; x++)
            {
                bool not_gimmick = true;
                string[] block_id = data[count].Split('-');
                int id = Convert.ToInt32(block_id[0]);
				int rx = Convert.ToInt32(block_id[1].Split(',')[0]);
				int ry = Convert.ToInt32(block_id[1].Split(',')[1]);
				int rz = Convert.ToInt32(block_id[1].Split(',')[2]);
				for (int i = 0; i < setting.GimmickID.Length; i++)
				{
					if (id == setting.GimmickID[i])
					{
						BaseCell block1 = BlockCreate(x, y, count, id, rx, ry, rz);
						gimmick.Add(block1);
						// The gimmick and the ID-0 cell built next share this count as CellID.
						id = 0;
						break;
					}
				}
				BaseCell block = BlockCreate(x, y, count, id, rx, ry, rz);
                // 初期位置ブロック
                if (id == 80)
                {
                    // A cell with block ID 80 sets InitPos, and if there are several, the last one
                    // read wins.
                    InitPos = block.Position;
                }
                cells.Add(block);
                count++;
            }
        }
        // The walls sit half a cell outside the grid: the left one at frame.x - 32 and the right
        // one at the x of the last cell built, the end of the bottom row, + 32.
        rightwall.position = new Vector3(cells[cells.Count - 1].Position.x + 32, 0, 0);
    }

    private BaseCell BlockCreate(int x, int y, int count, int block_id, int rx, int ry, int rz)
    {
        BaseCell cell = PublicMethod.PrefabMake(blocks.ブロックの種類[0].Block[block_id]).GetComponent<BaseCell>();
        cell.CellID = count;
        cell.BlockID = block_id;
        cell.Parent = frame;
        // Example: x 2 and y 1 give a local position of (128, -64), so rows grow downward. Init
        // runs before Rote, so Init sees the prefab's own rotation.
        cell.LocalPosition = new Vector3(64 * x, -64 * y);
        cell.Init();
		cell.Rote(Quaternion.Euler(rx, ry, rz));
		return cell;
    }

	public void EndInit()
	{
		for (int i = 0; i < cells.Count; i++)
        {
			cells[i].EndInit();
        }

		for (int i = 0; i < gimmick.Count; i++)
		{
			gimmick[i].EndInit();
		}
	}

    public void Run()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].UpdateCell();
        }

        for (int i = 0; i < gimmick.Count; i++)
        {
			if (gimmick[i].CacheGameObject.activeSelf)
			{
				gimmick[i].UpdateCell();
			}
        }
    }
}
