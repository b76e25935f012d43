/*
 * Owns at most one CGraphWrapper. Attach, and op_Assign which calls it, dispose the held wrapper
 * before storing a new one. Dispose releases the held wrapper and nulls the field.
 */
using System;
using System.Runtime.CompilerServices;

public class GraphWrapperHolder : IDisposable
{
    private Talmevel.Media.CGraphWrapper m_p;

    public GraphWrapperHolder()
    {
        this.m_p = null;
    }

    protected virtual void Dispose(bool f_fDisposing)
    {
        if (f_fDisposing)
        {
            Talmevel.Media.CGraphWrapper p = m_p;
            if (p != null)
            {
                // CGraphWrapper itself does not declare IDisposable, so only wrappers whose
                // runtime type implements it are disposed. Any other wrapper is simply dropped.
                IDisposable disposable = p as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }

                m_p = null;
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    [SpecialName]
    public Talmevel.Media.CGraphWrapper op_MemberSelection()
    {
        return this.m_p;
    }

    /// <summary>
    /// Disposes the current wrapper before replacing it, even when p is that same instance. Passing
    /// null disposes the current wrapper and leaves the holder empty.
    /// </summary>
    public Talmevel.Media.CGraphWrapper Attach(Talmevel.Media.CGraphWrapper p)
    {
        Talmevel.Media.CGraphWrapper p2 = m_p;
        if (p2 != null)
        {
            IDisposable disposable = p2 as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        m_p = p;
        // Returns the newly stored wrapper, not the one that was replaced.
        return p;
    }

    [SpecialName]
    public Talmevel.Media.CGraphWrapper op_Assign(Talmevel.Media.CGraphWrapper p) { return Attach(p); }
}
