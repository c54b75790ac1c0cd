/*
 * Unity component that ticks every registered ITickObject each frame and then calls OnUpdate for
 * subclasses. The tick list is static, so it is shared by all instances, and it only grows.
 * ReadyDelayQuit is the override point ahead of QuitGame.
 */
using System.Collections.Generic;
using LogicEngine.Interfaces;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// 逻辑引擎基类[MonoBehaviour]
    /// 每帧先驱动所有tick对象，再调用OnUpdate
    /// </summary>
    public class LogicBaseEngine : MonoBehaviour
    {
        public static bool IS_DEBUGMODE = false;                                 //debug开关

        private static List<ITickObject> list_tickObject = new List<ITickObject>();//每帧驱动的对象

        /// <summary>
        /// 添加每帧驱动的对象(同一个对象只添加一次)
        /// </summary>
        public static void AddTickObject(ITickObject _tickObject)
        {
            // The Contains check keeps a repeated add from ticking the same object twice per
            // frame.
            if (!list_tickObject.Contains(_tickObject))
            {
                list_tickObject.Add(_tickObject);
            }
        }

        private void Update()
        {
            // The loop iterates a copy, so an object added during a tick does not disturb it; that
            // object first runs next frame.
            ITickObject[] _tickObjects = list_tickObject.ToArray();
            for (int i = 0; i < _tickObjects.Length; i++)
            {
                _tickObjects[i].Update();
            }
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// 准备退出(子类可延迟退出)
        /// </summary>
        public virtual void ReadyDelayQuit()
        {
            QuitGame();
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void QuitGame()
        {
            Application.Quit();
        }
    }
}
