// Stand-in for the host ERP's SDK: the view behind a grid on a page (ViewInfo) and its events, as plain
// objects; the host (a test or the example) raises the events through the On* methods.
using System;

namespace Soneta.Business.UI
{
    public class ContextEventArgs : EventArgs
    {
        public ContextEventArgs(Context context) { Context = context; }
        public Context Context { get; }
    }

    public class CreateViewEventArgs : EventArgs
    {
        public CreateViewEventArgs(Context context) { Context = context; }
        public Context Context { get; }
        public object DataSource { get; set; }
    }

    public class ActionEventArgs : EventArgs
    {
        public enum Actions
        {
            New,
            Delete
        }

        public ActionEventArgs(Context context, Actions action, object focusedData)
        {
            Context = context;
            Action = action;
            FocusedData = focusedData;
        }

        public Context Context { get; }
        public Actions Action { get; }
        public object FocusedData { get; set; }
    }

    public delegate void ContextEventHandler(object sender, ContextEventArgs args);

    public delegate void CreateViewEventHandler(object sender, CreateViewEventArgs args);

    /// <summary>A kind of row that the grid's "new" button adds.</summary>
    public class NewRowAttribute : Attribute
    {
        public NewRowAttribute(string caption, Type rowType) { }
    }

    /// <summary>The rows of a grid: the page fills its context, builds the data source and answers actions.</summary>
    public class ViewInfo
    {
        public event ContextEventHandler InitContext;
        public event CreateViewEventHandler CreateView;
        public event EventHandler<ActionEventArgs> Action;

        public NewRowAttribute[] NewRows { get; set; }

        /// <summary>Opens the grid on the context: InitContext, then CreateView; returns the data source.</summary>
        public object Open(Context context)
        {
            InitContext?.Invoke(this, new ContextEventArgs(context));
            CreateViewEventArgs args = new CreateViewEventArgs(context);
            CreateView?.Invoke(this, args);
            return args.DataSource;
        }

        /// <summary>Runs a grid action; returns the row focused after it.</summary>
        public object OnAction(Context context, ActionEventArgs.Actions action, object focusedData)
        {
            ActionEventArgs args = new ActionEventArgs(context, action, focusedData);
            Action?.Invoke(this, args);
            return args.FocusedData;
        }
    }
}
