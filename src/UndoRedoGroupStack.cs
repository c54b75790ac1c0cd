/*
 * Undo and redo stacks whose entries are groups of commands treated as one step. Do records a
 * group and discards all redo history. Undo reverts the top group and moves it to the redo stack;
 * Redo re-applies it and moves it back. Both stacks are created or cleared by Reset, which the
 * constructor calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UndoRedoGroupStack: IUndoRedoStack
{
    /// <summary>
    /// 操作步骤缓存大小
    /// </summary>
    protected const int capacity = 10;

    /// <summary>
    /// undo栈
    /// </summary>
    protected Stack<ICommand[]> _Undo;

    /// <summary>
    /// redo栈
    /// </summary>
    protected Stack<ICommand[]> _Redo;

    #region ctor

    /// <summary>
    /// 构造函数
    /// </summary>
    public UndoRedoGroupStack()
    {
        this.Reset();
    }
    #endregion

    /// <summary>
    /// 可执行的undo次数
    /// </summary>
    public int UndoCount
    {
        get { return this._Undo.Count; }
    }

    /// <summary>
    /// 可执行的redo次数
    /// </summary>
    public int RedoCount
    {
        get { return this._Redo.Count; }
    }

    /// <summary>
    /// 清空undo、redo操作栈
    /// </summary>
    public void Reset()
    {
        if (_Undo == null)
        {
            // capacity is only the initial size; the stacks grow without limit.
            _Undo = new Stack<ICommand[]>(UndoRedoGroupStack.capacity);
        }
        else
        {
            _Undo.Clear();
        }

        if (_Redo == null)
        {
            _Redo = new Stack<ICommand[]>(UndoRedoGroupStack.capacity);
        }
        else
        {
            _Redo.Clear();
        }
    }

    /// <summary>
    /// Static, so all instances of this class and its subclasses share one lock.
    /// </summary>
    private static object _lock = new object();
    /// <summary>
    /// 执行并记录命令：
    ///     将命令信息记录到undo栈
    ///     清空redo栈
    /// </summary>
    /// <param name="cmd">命令</param>
    public void Do(params ICommand[] cmds)
    {
        // The group is stored as given without executing it; an empty array still counts as one
        // undo step, and an array passed directly is kept by reference.
        this._Undo.Push(cmds);

        this._Redo.Clear();
    }

    /// <summary>
    /// 撤销操作
    /// </summary>
    public void Undo()
    {
        if (_Undo.Count > 0)
        {
            lock (_lock)
            {
                ICommand[] cmds = this._Undo.Pop();

                // Reverted last to first: for a group [A, B], Undo calls B.UnExecute then
                // A.UnExecute, while Redo calls A.Execute then B.Execute.
                foreach (var item in cmds.Reverse())
                {
                    item.UnExecute();
                }

                this._Redo.Push(cmds);
            }
        }
    }

    /// <summary>
    /// 重做操作
    /// </summary>
    public void Redo()
    {
        if (_Redo.Count > 0)
        {
            lock (_lock)
            {
                ICommand[] cmds = this._Redo.Pop();

                foreach (var item in cmds)
                {
                    item.Execute();
                    Debug.Log(item.GetType().Name);
                }

                this._Undo.Push(cmds);
            }
        }
    }
}
