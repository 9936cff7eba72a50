using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Baselinker
{
    /// <summary>
    /// Answer of getSeries: the numbering series of invoices and receipts.
    /// </summary>
    public class ResponseBaselinkerSerieGetList : ResponseBaselinker
    {
        public List<ResponseBaselinkerSerieGetListSerie> series { get; set; }
    }

    /// <summary>
    /// Numbering series; type is "INVOICE" or "RECEIPT".
    /// </summary>
    public class ResponseBaselinkerSerieGetListSerie : IHaveIdAndNameAndType
    {
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }

        public override string ToString()
        {
            return this.name + " (ID: " + this.id + ")";
        }
    }
}
