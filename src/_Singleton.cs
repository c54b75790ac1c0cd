/*
 * On first access to Instance, creates a GameObject named after T, keeps it across scene loads and
 * adds T to it. Unity's Start on that component then calls the overridable On_Start.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour单例：第一次取Instance时新建对象，切换场景时不销毁
/// </summary>
public class _Singleton<T> : MonoBehaviour where T : _Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }

    void Start()
    {
        On_Start();
    }

    protected virtual void On_Start()
    {
    }
}
