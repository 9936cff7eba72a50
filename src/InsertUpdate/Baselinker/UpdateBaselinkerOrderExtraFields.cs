/*
 * Builds the setOrderFields body for a Baselinker order from an order document and the values to
 * write. Only order_id and the non-empty text fields reach the JSON. tellatro_id and ecommerce_id
 * are never sent.
 */
using Soneta.Handel;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker
{
    // https://api.baselinker.com/?do=setOrderFields
    public class UpdateBaselinkerOrderExtraFields : IInsertUpdate
    {
        /// <summary>
        /// Ids of the order's own extra fields (extra_field_1, extra_field_2); other ids are custom extra fields.
        /// </summary>
        public static readonly ICollection<string> NativeIds = new[] { "1", "2" };

        [JsonIgnore] public int tellatro_id { get; set; }
        public string order_id { get; set; }

        // Empty fields are left out, so they keep the order's current values.
        public string admin_comments { get; set; }
        /// <summary>
        /// Newtonsoft.Json finds this method by its name, ShouldSerialize plus the exact property
        /// name. Renaming one without the other leaves the field always sent.
        /// </summary>
        public bool ShouldSerializeadmin_comments() { return !string.IsNullOrEmpty(this.admin_comments); }

        public string extra_field_1 { get; set; }
        public bool ShouldSerializeextra_field_1() { return !string.IsNullOrEmpty(this.extra_field_1); }

        public string extra_field_2 { get; set; }
        public bool ShouldSerializeextra_field_2() { return !string.IsNullOrEmpty(this.extra_field_2); }

        /// <summary>
        /// This mirrors order_id, so the IInsertUpdate id is the Baselinker order id without a
        /// second copy.
        /// </summary>
        [JsonIgnore] public string ecommerce_id => order_id;

        public static UpdateBaselinkerOrderExtraFields GetByCustomExtraFields(DokumentHandlowy zamowienie, string documentId,
            string extraField1, string extraField2, string adminComments)
        {
            return new UpdateBaselinkerOrderExtraFields
            {
                tellatro_id = zamowienie.ID,
                order_id = documentId,
                extra_field_1 = extraField1,
                extra_field_2 = extraField2,
                admin_comments = adminComments
            };
        }
    }
}
