/*
 * Undo command that switches a named object's localScale between two values, so From and To must
 * be given relative to the parent, not as world scale. Execute applies To and UnExecute applies
 * From. Each re-resolves the Transform by name when the cached one is null or destroyed, and does
 * nothing if none is found.
 */
using UnityEngine;

public class ScaleUndo : ContextUndo
{
    private Transform m_objTran;
    private Vector3 From;
    private Vector3 To;

    public ScaleUndo(UnReOpreateContent _insUnReOpreateContent, Vector3 from, Vector3 to)
        : base(_insUnReOpreateContent)
    {
        ins_UnReOpreateContent = _insUnReOpreateContent;
        From = from;
        To = to;
        m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
    }

    override
    public void Execute()
    {
        if (m_objTran != null)
        {
            m_objTran.localScale = To;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.localScale = To;
            }
        }
    }

    override
    public void UnExecute()
    {
        if (m_objTran != null)
        {
            m_objTran.localScale = From;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.localScale = From;
            }
        }
    }
}
