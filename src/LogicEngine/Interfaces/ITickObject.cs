/*
 * Contract for objects that LogicBaseEngine calls once per frame from its own Update.
 */
namespace LogicEngine.Interfaces
{
    /// <summary>
    /// 由LogicBaseEngine每帧驱动的对象
    /// </summary>
    public interface ITickObject
    {
        void Update();
    }
}
