/*
 * Base scene component; the most recently awakened one is reachable through the static Instance,
 * along with its 2D and 3D UI roots.
 */
using UnityEngine;

namespace LogicEngine.Scene
{
    /// <summary>
    /// 场景基类：每个场景一个，Awake时成为当前场景
    /// </summary>
    public class LogicScene : MonoBehaviour
    {
        public static LogicScene Instance;     //当前场景

        public Transform uiRoot2D;             //2D界面的根节点
        public Transform uiRoot3D;             //3D界面的根节点

        private void Awake()
        {
            Instance = this;
        }
    }
}
