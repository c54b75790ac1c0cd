using LogicEngine.Scene;
using UnityEngine;

/// <summary>
/// 登录场景
/// </summary>
public class LoginScene : LogicScene
{
    /// <summary>
    /// The scene's mediator reads its view component from this object.
    /// </summary>
    public Transform birthPos;//出生点
}
