/*
 * FSCheckEnd only forwards Reset, Start and Finish to FSBase, so its Start never calls Finish on
 * its own.
 */
using UnityEngine;

public class FSCheckEnd : FSBase
{
    public FSCheckEnd() : base(FSStateType.FSCheckEnd)
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Finish()
    {
        base.Finish();
    }
}
