/*
 * Keeps one flat, ordered list of listener records, each tied to a dispatcher object and an event
 * name. Adding skips exact duplicates and can put a record at the front. Dispatch walks a snapshot
 * and calls every record whose dispatcher is the same reference and whose name matches, dropping
 * once-only records just before calling them. Init purges records whose Unity dispatcher or
 * listener target has been destroyed.
 */
using System.Collections.Generic;

namespace LogicEngine.Managers
{
    /// <summary>
    /// Listeners receive the array passed to DispatchEvent; an object[] passed there arrives as-is,
    /// not wrapped.
    /// </summary>
    public delegate void Delegate_EventListener(params object[] args);

    /// <summary>
    /// 事件管理器：按 派发者+事件名 登记监听，派发时逐个回调
    /// </summary>
    public class EventManager
    {
        private static EventManager _instance = new EventManager();
        public static EventManager instance
        {
            get
            {
                return _instance;
            }
        }

        private class ListenerVO
        {
            public object dispatcher;
            public string eventName;
            public Delegate_EventListener listener;
            public bool isOnce;                  //回调一次后移除
        }

        private List<ListenerVO> list_listener = new List<ListenerVO>();

        /// <summary>
        /// 初始化：去除派发者或监听者已被销毁的监听
        /// </summary>
        public void Init()
        {
            list_listener.RemoveAll(vo => IsDestroyed(vo.dispatcher) || IsDestroyed(vo.listener.Target));
        }

        private bool IsDestroyed(object _obj)
        {
            // Unity's overloaded == reports destroyed objects as null. Non-Unity objects, and null
            // itself, count as alive.
            return _obj is UnityEngine.Object && (UnityEngine.Object)_obj == null;
        }

        /// <summary>
        /// 添加监听(同一监听只添加一次)
        /// </summary>
        /// <param name="_isFirst">是否排在其它监听之前回调</param>
        /// <param name="_isOnce">回调一次后自动移除</param>
        public void AddEventListener(object _dispatcher, string _eventName, Delegate_EventListener _listener, bool _isFirst = false, bool _isOnce = false)
        {
            if (Find(_dispatcher, _eventName, _listener) != null)
            {
                return;
            }
            ListenerVO vo = new ListenerVO();
            vo.dispatcher = _dispatcher;
            vo.eventName = _eventName;
            vo.listener = _listener;
            vo.isOnce = _isOnce;
            if (_isFirst)
            {
                list_listener.Insert(0, vo);
            }
            else
            {
                list_listener.Add(vo);
            }
        }

        public void RemoveEventListener(object _dispatcher, string _eventName, Delegate_EventListener _listener)
        {
            // Find returns null when nothing matches, and removing null from the list does
            // nothing.
            list_listener.Remove(Find(_dispatcher, _eventName, _listener));
        }

        /// <summary>
        /// 派发事件：回调该派发者该事件名下的所有监听
        /// </summary>
        public void DispatchEvent(object _dispatcher, string _eventName, params object[] _args)
        {
            // The snapshot lets listeners add or remove records during dispatch. Records added now
            // wait for the next dispatch.
            ListenerVO[] _listeners = list_listener.ToArray();
            for (int i = 0; i < _listeners.Length; i++)
            {
                ListenerVO vo = _listeners[i];
                //回调过程中被移除的监听不再回调
                if (vo.dispatcher == _dispatcher && vo.eventName == _eventName && list_listener.Contains(vo))
                {
                    if (vo.isOnce)
                    {
                        // The record is removed before the call, so a listener that dispatches the
                        // same event again is not called a second time.
                        list_listener.Remove(vo);
                    }
                    vo.listener(_args);
                }
            }
        }

        private ListenerVO Find(object _dispatcher, string _eventName, Delegate_EventListener _listener)
        {
            // The listener is compared by delegate equality, meaning the same target and method.
            return list_listener.Find(vo => vo.dispatcher == _dispatcher && vo.eventName == _eventName && vo.listener == _listener);
        }
    }
}
