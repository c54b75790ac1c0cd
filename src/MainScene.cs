using LogicEngine.Scene;
using UnityEngine;

/// <summary>
/// 首页场景
/// </summary>
public class MainScene : LogicScene
{
    /// <summary>
    /// The scene's mediator reads its view component from this object.
    /// </summary>
    public Transform birthPos;//出生点
}
