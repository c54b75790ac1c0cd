/// <summary>
/// Contract for an undo/redo history whose Do accepts several ICommand objects at once.
/// </summary>
public interface IUndoRedoStack
{
    void Reset ();
    void Do (params ICommand[] command);
    void Undo ();
    void Redo ();
}
