using System;

namespace telverio.EcommerceSync.UI.Models.Exceptions
{
    /// <summary>An error whose text is shown to the user as it is, without the stack trace.</summary>
    public class ExceptionWithoutStack : Exception
    {
        public ExceptionWithoutStack(string message) : base(message) { }

        public override string StackTrace => null;

        public override string ToString() => Message;
    }
}
