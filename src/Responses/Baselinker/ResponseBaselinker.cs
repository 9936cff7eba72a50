namespace telverio.EcommerceSync.UI.Models.Responses.Baselinker
{
    /// <summary>
    /// Every answer of the Baselinker connector: status "SUCCESS", or "ERROR" with the error's code and message.
    /// </summary>
    public class ResponseBaselinker
    {
        public string status { get; set; }
        public string error_code { get; set; }
        public string error_message { get; set; }
    }

    /// <summary>
    /// Answer of addOrder.
    /// </summary>
    public class ResponseBaselinkerOrderAdd : ResponseBaselinker
    {
        public string order_id { get; set; }
    }

    /// <summary>
    /// Answer of addInvoice.
    /// </summary>
    public class ResponseBaselinkerInvoiceAdd : ResponseBaselinker
    {
        public string invoice_id { get; set; }
    }
}
