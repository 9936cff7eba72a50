/*
 * Builds one contractor's customer-specific pricing for Pridarex B2B as two lists. The first holds
 * individual prices, limited to goods that are unblocked, flagged for sync and carrying an
 * e-commerce id. The second holds product-group discounts. Entries with nothing to send are logged
 * and skipped. Both lists are returned on a payload keyed by the contractor's ID, with the
 * contractor's e-commerce id kept outside the JSON.
 */
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.CRM;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B
{
    public class UpdatePridarexB2BCustomerProductPrices : IInsertUpdate
    {
        [JsonIgnore] public int tellatro_id { get; set; }
        public List<UpdatePridarexB2BCustomerProductPricesProduct> products_prices { get; set; }
        public List<UpdatePridarexB2BCustomerProductPricesProductGroup> product_groups_prices { get; set; }
        [JsonIgnore] public string ecommerce_id { get; set; }

        public static IInsertUpdate GetByKontrahent(Kontrahent kontrahent, ConfigAccount configAccount)
        {
            List<UpdatePridarexB2BCustomerProductPricesProduct> listOfProducts =
                new List<UpdatePridarexB2BCustomerProductPricesProduct>();

            List<UpdatePridarexB2BCustomerProductPricesProductGroup> listOfCategories =
                new List<UpdatePridarexB2BCustomerProductPricesProductGroup>();

            var handelModule = HandelModule.GetInstance(kontrahent.Session);

            // Indexing WgKontrahent by the contractor limits both price sets to rows for this
            // contractor only.
            var cenyIndywidualneDlaKontrahenta = handelModule.Towary.CenyIndywidualne.WgKontrahent[kontrahent];
            var cenyGrupoweDlaKontrahenta = handelModule.Towary.CenyGrupowe.WgKontrahent[kontrahent];

            // The three conditions are joined with &, so a product must satisfy all of them. The
            // feature names are interpolated from configuration.
            var rowCondition = new FieldCondition.Equal("Blokada", false) &
                               new FieldCondition.Equal($"Features.{configAccount.TowaryFeatureSynchrWarKon}", true) &
                               new FieldCondition.Null($"Features.{configAccount.TowaryFeatureId}", false);

            // The eligible IDs are loaded into an array once so the loop checks membership in
            // memory. Each Contains call is a linear scan of that array.
            var towaryIds = handelModule.Towary.Towary.WgKodu[rowCondition].Select(t => t.ID)
                .ToArray();

            foreach (Soneta.Towary.CenaIndywidualna cenaIndywidualna in cenyIndywidualneDlaKontrahenta)
            {
                if (!towaryIds.Contains(cenaIndywidualna.Towar.ID)) continue;

                // A defined individual price sends its net amount with a null discount. An
                // undefined one sends the discount with a null price, so exactly one of the two is
                // set.
                var priceIndyNetto = cenaIndywidualna.Zdefiniowana ? cenaIndywidualna.Netto.Value : (double?)null;
                var discountIndyNetto = cenaIndywidualna.Zdefiniowana ? null : (decimal?)cenaIndywidualna.Rabat;

                // Nulls count as zero here. For example, an undefined price with Rabat 0 gives
                // null and 0, and a defined price with Netto 0 gives 0 and null; both are logged
                // and skipped.
                if ((priceIndyNetto ?? 0) == 0 && (discountIndyNetto ?? 0) == 0)
                {
                    ToolsModel.SaveTellatroLog(
                        $"Towar '{cenaIndywidualna.Towar}' ma zerową cenę oraz zerowy rabat dla kontrahenta '{kontrahent}'. Pominięto.");
                    continue;
                }

                var ecommerceId = cenaIndywidualna.Towar.Features.GetString(configAccount.TowaryFeatureId);

                listOfProducts.Add(new UpdatePridarexB2BCustomerProductPricesProduct
                {
                    id = ecommerceId,
                    customer_price = priceIndyNetto,
                    discount_percent = discountIndyNetto
                });
            }

            foreach (Soneta.Towary.CenaGrupowa cenaGrupowa in cenyGrupoweDlaKontrahenta)
            {
                // Group entries send only a discount, converted to decimal; a zero discount is
                // logged and skipped.
                var discount = (decimal)cenaGrupowa.Rabat;

                if (discount == 0)
                {
                    ToolsModel.SaveTellatroLog(
                        $"Grupa towarowa '{cenaGrupowa.GrupaTowarowa.Value}' ma zerowy rabat dla kontrahenta '{kontrahent}'. Pominięto.");
                    continue;
                }

                // The group is identified by the text value of GrupaTowarowa, not by an id.
                listOfCategories.Add(new UpdatePridarexB2BCustomerProductPricesProductGroup
                {
                    name = cenaGrupowa.GrupaTowarowa.Value,
                    discount_percent = discount
                });
            }

            // The e-commerce id is read from the contractor feature and kept out of JSON, while
            // tellatro_id holds the contractor's ID.
            return new UpdatePridarexB2BCustomerProductPrices
            {
                tellatro_id = kontrahent.ID,
                products_prices = listOfProducts,
                product_groups_prices = listOfCategories,
                ecommerce_id = kontrahent.Features.GetString(configAccount.KontrahenciFeatureId)
            };
        }
    }

    /// <summary>
    /// Serialized product entry; id is the product's e-commerce id read from the TowaryFeatureId
    /// feature.
    /// </summary>
    public class UpdatePridarexB2BCustomerProductPricesProduct
    {
        public string id { get; set; }
        public double? customer_price { get; set; }
        public decimal? discount_percent { get; set; }
    }

    public class UpdatePridarexB2BCustomerProductPricesProductGroup
    {
        public string name { get; set; }
        public decimal? discount_percent { get; set; }
    }
}
