/*
 * Builds the body that sets a shop product variant to inactive; only the top-level active flag is
 * serialized because both ids carry JsonIgnore, unlike the product body where the flag sits inside
 * a per-locale translation.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Towary;
using Soneta.Tools;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Shoper
{
    public class DeactivateShoperProductVariant : IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        public bool active { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        public static IInsertUpdate GetBody(string productId, ConfigAccount configAccount)
        {
            return new DeactivateShoperProductVariant()
            {
                ecommerce_id = productId,
                active = false
            };
        }
    }
}
