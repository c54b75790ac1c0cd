/// <summary>
/// 可撤销的适配命令
/// </summary>
public interface IUndoAdaptor : ICommand, IAdaptor
{
}
