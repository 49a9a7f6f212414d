using UnityEngine;

/// <summary>
/// 氷ブロック用
/// </summary>
public class IceBlock : MonoBehaviour
{
}
