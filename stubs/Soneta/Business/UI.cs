// Stand-in for the host ERP's SDK: dialog requests, message boxes and other UI objects, kept
// as plain objects that the caller (the host, a test or the example) reads and answers.
using System;

namespace Soneta.Business.UI
{
    public enum ActionIcon
    {
        None,
        Accept,
        CurrencyStore,
        EDIT
    }

    public enum MessageBoxInformationType
    {
        Information,
        Warning,
        Error,
        Question
    }

    public class MessageBoxInformation
    {
        public MessageBoxInformation(string caption) { Caption = caption; }

        public string Caption { get; set; }
        public string Text { get; set; }
        public MessageBoxInformationType Type { get; set; }

        /// <summary>Run when the user answers "yes" (or OK).</summary>
        public Func<object> YesHandler { get; set; }

        public override string ToString() => $"[{Type}] {Caption}: {Text}";
    }

    /// <summary>A request to show a dialog built on the params type T; the handler runs on OK.</summary>
    public class QueryContextInformation
    {
        private readonly Func<object, object> handler;

        private QueryContextInformation(Type paramsType, Func<object, object> handler)
        {
            ParamsType = paramsType;
            this.handler = handler;
        }

        public static QueryContextInformation Create<T>(Func<T, object> handler) =>
            new QueryContextInformation(typeof(T), p => handler((T)p));

        public Type ParamsType { get; }
        public Context Context { get; set; }
        public string Caption { get; set; }

        /// <summary>Builds the params object on the context, as the host does when it opens the dialog.</summary>
        public object CreateParams() => Activator.CreateInstance(ParamsType, Context);

        /// <summary>Answers the dialog with OK: runs the handler with the (filled) params object.</summary>
        public object Accept(object parameters) => handler(parameters);
    }

    public interface ICommittable
    {
        object OnCommitting(Context cx);
        object OnCommitted(Context cx);
    }
}
