// Stand-in for the host ERP's SDK: the context that the host hands to workers, dialogs and pages,
// and the attributes that register them.
using System;
using System.Collections.Generic;

namespace Soneta.Business
{
    /// <summary>Objects keyed by their type, plus the session they belong to.</summary>
    public class Context
    {
        private readonly Dictionary<Type, object> items = new Dictionary<Type, object>();

        public static Context Empty => new Context();

        public Session Session { get; private set; }

        public Login Login => Session?.Login;

        public Context Clone(Session session) => new Context { Session = session };

        public Context Set(object value)
        {
            if (value != null)
                items[value.GetType()] = value;
            return this;
        }

        /// <summary>The object of the given type, or null when the context has none.</summary>
        public object this[Type type] => items.TryGetValue(type, out object value) ? value : null;

        public bool Contains(Type type) => items.ContainsKey(type);

        public void Remove(Type type) => items.Remove(type);
    }

    /// <summary>Base of workers, dialogs (params) and pages: an object bound to a context.</summary>
    public class ContextBase : ISessionable
    {
        public ContextBase(Context context) { Context = context; }

        public Context Context { get; }

        public Session Session => Context?.Session;

        /// <summary>Tells the host's view to refresh; nothing to refresh here.</summary>
        public virtual void OnChanged() { }
    }

    /// <summary>A property that the host fills from the context (e.g. the selected rows of a list).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ContextAttribute : Attribute
    {
        public bool Required { get; set; } = true;
    }

    /// <summary>Registers a worker class; with a data type, its actions are shown on that list.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class WorkerAttribute : Attribute
    {
        public WorkerAttribute(Type workerType, Type dataType) { WorkerType = workerType; DataType = dataType; }
        public Type WorkerType { get; }
        public Type DataType { get; }
    }

    [Flags]
    public enum ActionMode
    {
        None = 0,
        ReadOnlySession = 1,
        SingleSession = 2,
        ConfirmSave = 4,
        Progress = 8,
        Silent = 16
    }

    /// <summary>A worker method shown as an action under the given menu path.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string path) { Path = path; }
        public string Path { get; }
        public ActionMode Mode { get; set; }
        public UI.ActionIcon Icon { get; set; }
        public int Priority { get; set; }
        public Soneta.Commands.CommandShortcut CommandShortcut { get; set; }
    }
}

namespace Soneta.Commands
{
    public enum CommandShortcut
    {
        None,
        CtrlShiftC,
        CtrlShiftS,
        CtrlShiftZ
    }
}

namespace Soneta.Business
{
    /// <summary>Registers a service implementation (e.g. a web API) that the host creates with its session.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ServiceAttribute : Attribute
    {
        public ServiceAttribute(Type serviceType, Type implementationType)
        {
            ServiceType = serviceType;
            ImplementationType = implementationType;
        }

        public Type ServiceType { get; }
        public Type ImplementationType { get; }
    }
}
