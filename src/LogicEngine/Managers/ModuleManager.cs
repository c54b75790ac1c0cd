/*
 * Singleton that switches between module instances. GotoModule creates the module from its type
 * and starts it at once when it has no scene. Otherwise it remembers the module and its data and
 * loads the scene asynchronously, and the sceneLoaded handler finishes the switch when the loaded
 * scene's name matches. Each switch disposes the current module before starting the new one.
 */
using System;
using LogicEngine.Managers.Helper;
using UnityEngine.SceneManagement;

namespace LogicEngine.Managers
{
    /// <summary>
    /// 模块管理器：先加载模块的场景，场景加载完后释放旧模块、启动新模块
    /// </summary>
    public class ModuleManager
    {
        private static ModuleManager _instance = new ModuleManager();
        public static ModuleManager instance
        {
            get
            {
                return _instance;
            }
        }

        public bool canGotoSameModule = false;   //是否允许goto当前所在的模块

        private BaseModule curModule;            //当前模块
        private BaseModule loadingModule;        //正在加载场景的模块
        private object loadingData;

        private ModuleManager()
        {
            // Subscribes once, because the private constructor runs only for the single instance.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// 进入模块
        /// </summary>
        /// <param name="_moduleType">模块类型</param>
        /// <param name="_data">带入模块的数据</param>
        public void GotoModule(Type _moduleType, object _data = null)
        {
            // With canGotoSameModule false, a request for the current module's type is ignored.
            if (!canGotoSameModule && curModule != null && curModule.GetType() == _moduleType)
            {
                return;
            }
            // The type must derive from BaseModule and have a parameterless constructor, or this
            // line throws.
            BaseModule _module = (BaseModule)Activator.CreateInstance(_moduleType);
            //没有场景的模块直接启动
            if (string.IsNullOrEmpty(_module.sceneName))
            {
                SwitchModule(_module, _data);
                return;
            }
            // A later GotoModule before this scene loads replaces the pending module and its data.
            loadingModule = _module;
            loadingData = _data;
            SceneManager.LoadSceneAsync(_module.sceneName);
        }

        //场景的Awake之后、Start之前，模块的视图已经存在
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene _scene, LoadSceneMode _mode)
        {
            if (loadingModule != null && _scene.name == loadingModule.sceneName)
            {
                BaseModule _module = loadingModule;
                loadingModule = null;
                SwitchModule(_module, loadingData);
            }
        }

        private void SwitchModule(BaseModule _module, object _data)
        {
            if (curModule != null)
            {
                curModule.Dispose();
            }
            curModule = _module;
            _module.Start(_data);
        }
    }
}
