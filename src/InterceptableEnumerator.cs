/*
 * Wraps a coroutine's IEnumerator so that an exception thrown by it does not reach the engine: the
 * exception is handed to each block given to RegisterCatchBlock, in the order they were given, and
 * the wrapper ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class InterceptableEnumerator : IEnumerator
{
    private IEnumerator m_Enumerator;
    private List<Action<Exception>> m_CatchBlocks = new List<Action<Exception>>();

    public InterceptableEnumerator(IEnumerator enumerator)
    {
        m_Enumerator = enumerator;
    }

    /// <summary>
    /// What the wrapped enumerator yielded last, so the engine waits on it as it would unwrapped.
    /// </summary>
    public object Current
    {
        get { return m_Enumerator.Current; }
    }

    public void RegisterCatchBlock(Action<Exception> catchBlock)
    {
        m_CatchBlocks.Add(catchBlock);
    }

    public bool MoveNext()
    {
        try
        {
            return m_Enumerator.MoveNext();
        }
        catch (Exception e)
        {
            for (int i = 0; i < m_CatchBlocks.Count; i++)
            {
                m_CatchBlocks[i](e);
            }
            return false;
        }
    }

    public void Reset()
    {
        m_Enumerator.Reset();
    }
}
