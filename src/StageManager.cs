/*
 * Singleton front for the StageGenerator on the same GameObject. Init builds the stage and ends
 * generation, Run shows the layout, and the properties pass through the generator's start
 * position, cells, gimmicks and frame position. Awake must run first, because every member uses
 * the cached generator.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <para>ステージの状態を管理</para>
/// <para>レイアウト、敵・装置設置など</para>
/// </summary>
public class StageManager : Singleton<StageManager>
{
    private StageGenerator st_generator;
    private GameManager gamemanager;

    void Awake()
    {
        gamemanager = Singleton<GameManager>.Instance;
        st_generator = this.gameObject.GetComponent<StageGenerator>();
    }

    public Vector3 InitPos { get { return st_generator.InitPos; } }

    ///<summary>ステージの生成</summary>
    public void Init()
    {
        //ステージの生成
        st_generator.Create();

        //生成の終了
        st_generator.EndInit();
    }

    public void Run()
    {
        //レイアウトの表示
        st_generator.Run();
    }

    public List<BaseCell> Cells
    {
        get { return st_generator.cells; }
    }

    public List<BaseCell> Gimmick
    {
        get { return st_generator.gimmick; }
    }

    public Vector3 LeftUpPoint
    {
        get { return st_generator.frame.position; }
    }
}
