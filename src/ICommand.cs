/// <summary>
/// 将一步有限的操作封装成一些类
/// </summary>
public interface ICommand
{
    void Execute ();
    /// <summary>
    /// Reverses what Execute did, so the undo stack can step backwards.
    /// </summary>
    void UnExecute ();
}
