/*
 * Scene-wide undo/redo entry point built on the _Singleton base. RegisterUndo records groups of
 * already-applied commands on an UndoRedoAdaptorGroupStack, and Undo and Redo replay them through
 * that stack. The stack is created in Awake, so these calls work only after Awake has run.
 * Registering raises the static RegisterCommand event first, and the adaptor queries search both
 * the undo and redo stacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// 场景状态：
///     1、添加一个物体
///     2、为物体添加半路
///     3、为物体更改高度、颜色等改变属性值
///     4、删除一个物体
/// 依赖的待撤销左右对象：        GameObject、Transform、Vector3
/// 通用的物体调整撤销恢复上下文：UnReOpreateContent
/// </summary>
public class UndoRedoContext : _Singleton<UndoRedoContext>
{
    /// <summary>
    /// 反悔存储栈
    /// </summary>
    private UndoRedoAdaptorGroupStack _URStack;

    /// <summary>
    /// 当发生编辑修改的时候调用 这个事件清空redo记录
    /// </summary>
    public static event RegisterCommandEvent RegisterCommand;

    public void ResetData()
    {
        _URStack.Reset();
    }

    private void Awake()
    {
        _URStack = new UndoRedoAdaptorGroupStack();
    }

    /// <summary>
    /// undo 剩余次数
    /// </summary>
    public int UndoNum
    {
        get { return _URStack.UndoCount; }
    }

    /// <summary>
    /// redo 剩余次数
    /// </summary>
    public int RedoNum
    {
        get { return _URStack.RedoCount; }
    }

    #region 编辑命令的撤销重做栈 包含 undo与redo的配对 已经配对的元素序列

    /// <summary>
    /// 如果想要获得被多次撤销重做过的对象
    /// 使用这个方法 获得任意状况下该对象
    /// 有关对象
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public List<IAdaptor> GetReferAdatpors(UnityEngine.Object obj)
    {
        // Matches by reference, because Adaptee is typed as object.
        return _URStack.AllAdaptors.Where(ia => ia.Adaptee == obj).ToList();
    }

    public List<IAdaptor> GetReferAdatpors(IAdaptor adaptor)
    {
        // Finds other recorded adaptors that share this adaptor's Adaptee, excluding the adaptor
        // itself.
        return _URStack.AllAdaptors.Where(ia => ia != adaptor && ia.Adaptee == adaptor.Adaptee).ToList();
    }

    public void Reset()
    {
        _URStack.Reset();
    }

    /// <summary>
    /// 生成完整的数据
    /// 与下面的其他几种情况下的
    /// registerundo不一样
    /// </summary>
    /// <param name="cmds"></param>
    public void RegisterUndo(params IUndoAdaptor[] cmds)
    {
        if (RegisterCommand != null)
            RegisterCommand();

        // The commands are not executed here; the caller must already have applied the change
        // before registering it.
        _URStack.Do(cmds);
    }

    public void Undo(Action callback = null)
    {
        // The callback runs even when there is nothing to undo; Redo behaves the same way.
        _URStack.Undo();

        if (callback != null)
        {
            callback();
        }
    }

    public void Redo(Action callback = null)
    {
        _URStack.Redo();

        if (callback != null)
        {
            callback();
        }
    }
    #endregion

    public delegate void RegisterCommandEvent();
}

//主要是撤销对象的情景恢复历史记录
//栈
public class UndoRedoAdaptorGroupStack : UndoRedoGroupStack, IAdaptorCollections
{
    public IEnumerable<IAdaptor> AllAdaptors
    {
        // Stack enumeration runs from top to bottom, so the newest undo groups come first,
        // followed by the redo groups; Union keeps only the first occurrence of any repeated
        // element.
        get
        {
            //Reverse不需要调用
            return (from icaArray in this._Undo from ica in icaArray select ica as IAdaptor)
                .Union(from icaArray in this._Redo from ica in icaArray select ica as IAdaptor);
        }
    }
}
