/*
 * Base for modules that ModuleManager creates by reflection and later starts with data or
 * disposes. Subclasses implement _Start and _Dispose and reach PureMVC through facade.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace LogicEngine.Managers.Helper
{
    /// <summary>
    /// 模块基类：一个模块对应一个场景，由ModuleManager在场景加载完后启动
    /// </summary>
    public abstract class BaseModule
    {
        public string sceneName;                      //模块的场景名，为空时不加载场景
        protected object _data;                       //进入模块时带入的数据
        protected IFacade facade = Facade.Instance;

        public BaseModule(string _sceneName)
        {
            sceneName = _sceneName;
        }

        internal void Start(object _moduleData)
        {
            // The data is stored before _Start, so the subclass can already read it there.
            _data = _moduleData;
            _Start();
        }

        internal void Dispose()
        {
            _Dispose();
        }

        protected abstract void _Start();

        protected abstract void _Dispose();
    }
}
