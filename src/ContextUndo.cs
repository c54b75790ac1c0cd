/*
 * Abstract base for undo commands that operate on an UnReOpreateContent, which it exposes through
 * Adaptee; subclasses supply Execute and UnExecute.
 */
using UnityEngine;

public abstract class ContextUndo : IUndoAdaptor
{
    protected UnReOpreateContent ins_UnReOpreateContent;

    public abstract void Execute();
    public abstract void UnExecute();

    protected ContextUndo(UnReOpreateContent _UnReOpreateContent)
    {
        this.ins_UnReOpreateContent = _UnReOpreateContent;
    }

    /// <summary>
    /// 被适配者
    /// </summary>
    public object Adaptee
    {
        get
        {
            return ins_UnReOpreateContent;
        }
        set
        {
            // The as cast stores null for a value of any other type.
            ins_UnReOpreateContent = value as UnReOpreateContent;
        }
    }


}
