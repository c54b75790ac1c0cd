/*
 * Undo command that moves a named object between two world positions: Execute sets To and
 * UnExecute sets From. The Transform is looked up by name at construction, and again whenever the
 * cached one is null. In Unity a destroyed object also counts as null, so a recreated object with
 * the same name is still found.
 */
using UnityEngine;

public class DragMoveUndo : ContextUndo
{
    private Transform m_objTran;
    private Vector3 From;
    private Vector3 To;

    public DragMoveUndo(UnReOpreateContent _insUnReOpreateContent, Vector3 from, Vector3 to)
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
            m_objTran.position = To;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.position = To;
            }
        }
    }

    override
    public void UnExecute()
    {
        if (m_objTran != null)
        {
            m_objTran.position = From;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.position = From;
            }
        }
    }
}
