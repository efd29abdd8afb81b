/*
 * Falling state: Start hands this state to FallingManager.OnStart, and Finish only lets FSBase
 * advance the state machine.
 */
using UnityEngine;

public class FSFalling : FSBase
{
    public FSFalling() : base(FSStateType.FSFalling)
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Start()
    {
        base.Start();
        FallingManager.Instance.OnStart(this);
    }

    public override void Finish()
    {
        base.Finish();
    }
}
