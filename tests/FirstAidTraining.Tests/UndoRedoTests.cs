/*
 * Tests of undo and redo. UndoRedoContext applies DragMoveUndo, RotationUndo and ScaleUndo to an
 * object that UnReOpreateContent finds by name. UndoRedoGroupStack and UndoRedoStack are checked
 * for ordering with a logging Step command. An adaptor is checked for finding an object only after
 * it becomes active, and RegisterCommand is checked for how often it fires. Parallel runs are
 * disabled for the whole assembly, since tests share singletons such as UndoRedoContext.Instance
 * and the host that each constructor resets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Undo and redo of moves, turns and scales on an object found by its unique name
public class UndoRedoTests
{
    public UndoRedoTests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// A command that only writes "do name" or "undo name" to a shared log, so the order of calls
    /// can be asserted.
    /// </summary>
    class Step : ICommand
    {
        readonly string m_name;
        readonly List<string> m_log;

        public Step(string name, List<string> log)
        {
            m_name = name;
            m_log = log;
        }

        public void Execute() { m_log.Add("do " + m_name); }
        public void UnExecute() { m_log.Add("undo " + m_name); }
    }

    [Fact]
    public void ContextUndoesAndRedoesMoveTurnAndScaleOfTheNamedObject()
    {
        GameObject cube = new GameObject("elem_cube");
        UnReOpreateContent content = new UnReOpreateContent("elem_cube");
        UndoRedoContext context = UndoRedoContext.Instance;
        Quaternion turned = Quaternion.Euler(0, 90, 0);

        cube.transform.position = new Vector3(1, 2, 3);
        // The move is registered alone as one entry. Rotation and scale are registered together as
        // a second entry, which one Undo reverts as a whole.
        context.RegisterUndo(new DragMoveUndo(content, Vector3.zero, new Vector3(1, 2, 3)));
        cube.transform.rotation = turned;
        cube.transform.localScale = new Vector3(2, 2, 2);
        context.RegisterUndo(new RotationUndo(content, Quaternion.identity, turned), new ScaleUndo(content, Vector3.one, new Vector3(2, 2, 2)));

        context.Undo();
        Assert.True(cube.transform.rotation == Quaternion.identity && cube.transform.localScale == Vector3.one);
        Assert.True(cube.transform.position == new Vector3(1, 2, 3));
        context.Undo();
        Assert.True(cube.transform.position == Vector3.zero);
        Assert.Equal(0, context.UndoNum);
        Assert.Equal(2, context.RedoNum);

        bool called = false;
        // Only the first Redo gets a callback, and the test checks it ran by the end.
        context.Redo(() => called = true);
        context.Redo();
        Assert.True(called);
        Assert.True(cube.transform.position == new Vector3(1, 2, 3) && cube.transform.rotation == turned && cube.transform.localScale == new Vector3(2, 2, 2));
    }

    [Fact]
    public void StacksUndoGroupsInReverseAndDropRedoOnANewStep()
    {
        List<string> log = new List<string>();
        UndoRedoGroupStack group = new UndoRedoGroupStack();
        group.Do(new Step("a", log), new Step("b", log));
        group.Undo();
        group.Redo();
        // Group undo runs its commands in reverse, b then a, and redo runs them in order. Do
        // itself logs nothing, so it records commands without executing them.
        Assert.Equal(new[] { "undo b", "undo a", "do a", "do b" }, log);

        log.Clear();
        UndoRedoStack single = new UndoRedoStack();
        single.Do(new Step("a", log));
        single.Do(new Step("b", log));
        single.Undo();
        single.Do(new Step("c", log));
        // Doing c after undoing b clears the redo list, so the next Redo logs nothing. Three Undos
        // then log only c and a, because the third finds the stack empty.
        Assert.Equal(0, single.RedoCount);
        single.Redo();
        single.Undo();
        single.Undo();
        single.Undo();
        Assert.Equal(new[] { "undo b", "undo c", "undo a" }, log);
    }

    [Fact]
    public void AdaptorFindsItsObjectOnceItIsActiveAndContextListsItsNeighbours()
    {
        UnReOpreateContent content = new UnReOpreateContent("late_obj");
        DragMoveUndo move = new DragMoveUndo(content, Vector3.zero, new Vector3(5, 0, 0));
        GameObject late = new GameObject("late_obj");
        late.SetActive(false);
        // While the object is inactive, Execute cannot find it and it stays at the origin. Once it
        // is active, Execute moves it to (5,0,0).
        move.Execute();
        late.SetActive(true);
        Assert.True(late.transform.position == Vector3.zero);
        move.Execute();
        Assert.True(late.transform.position == new Vector3(5, 0, 0));

        int registered = 0;
        UndoRedoContext.RegisterCommandEvent count = () => registered++;
        UndoRedoContext.RegisterCommand += count;
        ScaleUndo scale = new ScaleUndo(content, Vector3.one, Vector3.one * 3);
        UndoRedoContext.Instance.RegisterUndo(move, scale);
        UndoRedoContext.RegisterCommand -= count;
        // Registering two adaptors as one entry fires RegisterCommand once. Asking for move's
        // neighbours returns only the scale adaptor registered with it.
        Assert.Equal(1, registered);
        Assert.Equal(new IAdaptor[] { scale }, UndoRedoContext.Instance.GetReferAdatpors(move));
    }
}
