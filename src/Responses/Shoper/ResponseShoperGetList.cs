using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Shoper
{
    /// <summary>One page of a Shoper list: {"count":"N","pages":P,"page":p,"list":[...]}.</summary>
    public class ResponseShoperGetList<T>
    {
        public int pages { get; set; }
        public List<T> list { get; set; }
    }
}
