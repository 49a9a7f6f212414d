/*
 * Adds a Change flag and an empty OnChangeMagic hook to AttackBase; every override here is empty.
 */
using UnityEngine;

public class Cane : AttackBase {

    public bool Change
    {
        get;
        set;
    }

    public override void Init()
    {

    }

    public override void GameStart()
    {

    }

    public virtual void OnChangeMagic()
    {

    }

    public override void Run()
    {

    }
}
