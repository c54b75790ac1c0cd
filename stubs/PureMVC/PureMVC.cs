// Stand-in for the PureMVC framework (not PureMVC's code): one facade that keeps proxies, mediators and commands, and
// dispatches each notification to the command registered for its name and to the mediators interested in it.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
    }

    public interface IProxy
    {
        string ProxyName { get; }
        void OnRegister();
        void OnRemove();
    }

    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface IFacade
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        IProxy RemoveProxy(string proxyName);
        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        void RegisterCommand(string notificationName, Type commandType);
        void RemoveCommand(string notificationName);
        void SendNotification(string notificationName, object body = null, string type = null);
    }
}

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }
        public object Body { get; set; }
        public string Type { get; set; }
    }

    public class Facade : IFacade
    {
        static Facade s_instance;
        readonly Dictionary<string, IProxy> m_proxies = new Dictionary<string, IProxy>();
        readonly List<IMediator> m_mediators = new List<IMediator>();
        readonly Dictionary<string, Type> m_commands = new Dictionary<string, Type>();

        public static IFacade Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new Facade();
                }
                return s_instance;
            }
        }

        public void RegisterProxy(IProxy proxy)
        {
            m_proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            IProxy proxy;
            return m_proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        public IProxy RemoveProxy(string proxyName)
        {
            IProxy proxy = RetrieveProxy(proxyName);
            if (proxy != null)
            {
                m_proxies.Remove(proxyName);
                proxy.OnRemove();
            }
            return proxy;
        }

        public void RegisterMediator(IMediator mediator)
        {
            if (RetrieveMediator(mediator.MediatorName) != null)
            {
                return;
            }
            m_mediators.Add(mediator);
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            return m_mediators.Find(m => m.MediatorName == mediatorName);
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator = RetrieveMediator(mediatorName);
            if (mediator != null)
            {
                m_mediators.Remove(mediator);
                mediator.OnRemove();
            }
            return mediator;
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            m_commands[notificationName] = commandType;
        }

        public void RemoveCommand(string notificationName)
        {
            m_commands.Remove(notificationName);
        }

        // 命令每次新建一个实例来执行；再通知所有关心这个名字的中介者
        public void SendNotification(string notificationName, object body = null, string type = null)
        {
            INotification note = new Notification(notificationName, body, type);
            Type commandType;
            // The type is cast to SimpleCommand, so a registered type not derived from it throws
            // InvalidCastException when its notification is sent, whereas PureMVC accepts any
            // ICommand. Here the command also always runs before the mediators, while PureMVC
            // notifies the observers of a name in the order they were registered.
            if (m_commands.TryGetValue(notificationName, out commandType))
            {
                ((SimpleCommand)Activator.CreateInstance(commandType)).Execute(note);
            }
            foreach (IMediator mediator in m_mediators.ToArray())
            {
                // Interests are asked on every send, so a mediator whose list changes after
                // registration is reached by the new names. PureMVC reads the list once, in
                // RegisterMediator.
                if (mediator.ListNotificationInterests().Contains(notificationName))
                {
                    mediator.HandleNotification(note);
                }
            }
        }
    }

    public class Notifier
    {
        protected IFacade Facade
        {
            get { return Patterns.Facade.Instance; }
        }

        public void SendNotification(string notificationName, object body = null, string type = null)
        {
            Facade.SendNotification(notificationName, body, type);
        }
    }

    public class SimpleCommand : Notifier
    {
        public virtual void Execute(INotification notification)
        {
        }
    }

    public class Mediator : Notifier, IMediator
    {
        public Mediator(string mediatorName, object viewComponent = null)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public string MediatorName { get; private set; }
        public object ViewComponent { get; set; }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class Proxy : Notifier, IProxy
    {
        public Proxy(string proxyName, object data = null)
        {
            ProxyName = proxyName;
            Data = data;
        }

        public string ProxyName { get; private set; }
        public object Data { get; set; }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
