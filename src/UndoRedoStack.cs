/*
 * Single-command undo/redo history. Do records a command without executing it and clears the redo
 * stack. Undo pops the newest command, reverts it and moves it to the redo stack; Redo re-applies
 * the command and moves it back. Undo and Redo do nothing when their stack is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UndoRedoStack
{
    /// <summary>
    /// 操作步骤缓存大小
    /// </summary>
    private const int capacity = 10;

    /// <summary>
    /// undo栈
    /// </summary>
    private Stack<ICommand> _Undo;

    /// <summary>
    /// redo栈
    /// </summary>
    private Stack<ICommand> _Redo;

    #region ctor

    /// <summary>
    /// 构造函数
    /// </summary>
    public UndoRedoStack()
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
            // capacity sets only the initial size, not a limit on history length.
            _Undo = new Stack<ICommand>(UndoRedoStack.capacity);
        }
        else
        {
            _Undo.Clear();
        }

        if (_Redo == null)
        {
            _Redo = new Stack<ICommand>(UndoRedoStack.capacity);
        }
        else
        {
            _Redo.Clear();
        }
    }

    /// <summary>
    /// 执行并记录命令：
    ///     将命令信息记录到undo栈
    ///     清空redo栈
    /// </summary>
    /// <param name="cmd">命令</param>
    public void Do(ICommand cmd)
    {
        this._Undo.Push(cmd);

        // Any new command discards the redo history: after undoing two steps and calling Do,
        // RedoCount is 0.
        this._Redo.Clear();
    }

    /// <summary>
    /// 撤销操作
    /// </summary>
    public void Undo()
    {
        if (_Undo.Count > 0)
        {
            ICommand cmd = this._Undo.Pop();

            cmd.UnExecute();

            this._Redo.Push(cmd);
        }
    }

    /// <summary>
    /// 重做操作
    /// </summary>
    public void Redo()
    {
        if (_Redo.Count > 0)
        {
            ICommand cmd = this._Redo.Pop();

            cmd.Execute();

            this._Undo.Push(cmd);
        }
    }
}
