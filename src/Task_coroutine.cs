/*
 * Runs an IEnumerator through a wrapper coroutine on TaskRunner, and Stop ends it.
 */
using System.Collections;

/// <summary>
/// 把IEnumerator作为协程运行(跨场景存在)，可随时停止
/// </summary>
public class Task_coroutine
{
    private IEnumerator coroutine;
    private bool stopped = false;

    /// <param name="_autoStart">是否立即开始</param>
    public Task_coroutine(IEnumerator _coroutine, bool _autoStart = true)
    {
        coroutine = _coroutine;
        if (_autoStart)
        {
            _Singleton<TaskRunner>.Instance.StartCoroutine(CallWrapper());
        }
    }

    /// <summary>
    /// 停止：协程不再往下执行
    /// </summary>
    public void Stop()
    {
        stopped = true;
    }

    private IEnumerator CallWrapper()
    {
        // stopped is checked before each MoveNext, so after Stop the inner code never resumes. A
        // yield already pending still finishes its wait.
        while (!stopped && coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }

    //运行协程的对象
    private class TaskRunner : _Singleton<TaskRunner>
    {
    }
}
