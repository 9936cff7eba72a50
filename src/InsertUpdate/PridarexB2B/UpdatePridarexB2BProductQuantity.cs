/*
 * Turns one Towar into a quantity-update record: GetByTowar reads the external identifier and the
 * export quantity from features named by the account configuration, and only the quantity is
 * serialized.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Magazyny;
using Soneta.Towary;
using System.Text;
namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B
{
    public class UpdatePridarexB2BProductQuantity : IInsertUpdate
    {
        /// <summary>
        /// Only warehouse_availability is serialized; tellatro_id and ecommerce_id are ignored by JSON
        /// and stay in memory to identify the product.
        /// </summary>
        [JsonIgnore]
        public int tellatro_id { get; set; }
        public double warehouse_availability { get; set; }
        [JsonIgnore]
        public string ecommerce_id { get; set; }

        public static IInsertUpdate GetByTowar(Towar towar, ConfigAccount configAccount)
        {
            // The feature name comes from configAccount, so each account can point at its own
            // identifier feature.
            string ecommerceId = towar.Features.GetString(configAccount.TowaryFeatureId);
            // The feature value passes through unchanged, so a quantity of 12.5 becomes a
            // warehouse_availability of 12.5.
            double ilosc = towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);
            
            return new UpdatePridarexB2BProductQuantity
            {
                ecommerce_id = ecommerceId,
                tellatro_id = towar.ID,
                warehouse_availability = ilosc
            };
        }
    }
}
