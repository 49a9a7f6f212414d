using UnityEngine;

/// <summary>
/// ウィザード
/// </summary>
public class Wizard : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
