/*
 * Undo command that switches a named object's world rotation between two values: Execute applies
 * To and UnExecute applies From. When the cached Transform is null or destroyed, it is looked up
 * again by name; if no object has that name, the call does nothing.
 */
using UnityEngine;

public class RotationUndo : ContextUndo
{
    private Transform m_objTran;
    private Quaternion From;
    private Quaternion To;

    public RotationUndo(UnReOpreateContent _insUnReOpreateContent, Quaternion from, Quaternion to)
        : base(_insUnReOpreateContent)
    {
        ins_UnReOpreateContent = _insUnReOpreateContent;
        From = from;
        To = to;
        // Resolved now; this may be null if no object with that name exists yet.
        m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
    }

    override
    public void Execute()
    {
        if (m_objTran != null)
        {
            m_objTran.rotation = To;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.rotation = To;
            }
        }
    }

    override
    public void UnExecute()
    {
        if (m_objTran != null)
        {
            m_objTran.rotation = From;
        }
        else
        {
            m_objTran = ins_UnReOpreateContent.GetCurrent_m_obj();
            if (m_objTran)
            {
                m_objTran.rotation = From;
            }
        }
    }
}
