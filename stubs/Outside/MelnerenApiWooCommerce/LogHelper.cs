// Stand-in for outside code that can't be had here (the WooCommerce library's log helper): only the members the add-on calls.
namespace MelnerenApiWooCommerce.Models.Object
{
    public class LogHelper
    {
        /// <summary>Kind of a log entry; the add-on passes it to its log as a number.</summary>
        public enum LogsType
        {
            /// <summary>An entry about converting or sending data to the shop (the other call sites pass the same 2).</summary>
            Conversion = 2
        }
    }
}
