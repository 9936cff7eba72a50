/*
 * Payload for updating a Pridarex B2B order's number. Both ids are JsonIgnore, and nr is
 * serialized only when non-empty through Newtonsoft's ShouldSerialize convention.
 */
using Soneta.Handel;
using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B
{
    public class UpdatePridarexB2BOrderExtraFields : IInsertUpdate
    {
        [JsonIgnore] public int tellatro_id { get; set; }
        public string nr { get; set; }

        /// <summary>
        /// Newtonsoft calls this by naming convention and omits nr when it is null or empty.
        /// </summary>
        public bool ShouldSerializenr()
        {
            return !string.IsNullOrEmpty(nr);
        }

        [JsonIgnore] public string ecommerce_id { get; set; }

        public static UpdatePridarexB2BOrderExtraFields GetByCustomExtraFields(DokumentHandlowy zamowienie,
            string documentId)
        {
            // ecommerce_id is taken directly from the caller's documentId.
            return new UpdatePridarexB2BOrderExtraFields
            {
                tellatro_id = zamowienie?.ID ?? 0,
                ecommerce_id = documentId,
                nr = zamowienie.Numer.NumerPelny
            };
        }
    }
}
