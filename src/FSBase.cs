/*
 * Base class for the FS states. Each state keeps its state type and a 0.06 s wait for stepping
 * coroutines, and Finish asks FSManager to move to the next state.
 */
using UnityEngine;

public class FSBase
{
    private FSStateType m_StateType;
    public FSStateType StateType { get { return m_StateType; } }

    protected WaitForSeconds m_Interval = new WaitForSeconds(0.06f);

    public FSBase(FSStateType stateType)
    {
        m_StateType = stateType;
    }

    public virtual void Reset()
    {

    }

    public virtual void Start()
    {
    }

    public virtual void Finish()
    {
        FSManager.Instance.CheckNextState();
    }
}
