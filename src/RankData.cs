/*
 * Holds editor-attached labels for one ranking row's name, clear time and rank.
 */
using UnityEngine;

public class RankData : BaseObject {
    [HeaderAttribute("ランキングデータのオブジェクト", "UnityEditorからアタッチ")]
    public string header1;
    public UILabel name;
    public UILabel clear_time;
    public UILabel rank;
    void Start() {
    }
}
