namespace telverio.EcommerceSync.UI.Models.Transforms
{
    /// <summary>
    /// A shop document (invoice, receipt or their correction) as the document list gives it,
    /// with what picking its ledger document symbol needs.
    /// </summary>
    public class ResponseDocumentGetListDocument
    {
        public string id { get; set; }
        public string number { get; set; }
        public ResponseDocumentGetListDocumentType type { get; set; }
        public bool isCorrect { get; set; }
        public string baselinker_serie_id { get; set; }
        public string customer_country_code { get; set; }
        public string customer_nip { get; set; }
    }
}
