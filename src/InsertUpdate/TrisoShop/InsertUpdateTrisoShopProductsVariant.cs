/*
 * Builds the shop body for a product variant from a goods item. GetByTowar looks up the main
 * product's shop id through a separate session and collects up to two attribute name/value pairs.
 * It then reads price, stock, weight, location and hidden state as the account configuration
 * directs, and passes that configuration to the constructor. The stored configuration drives the
 * ShouldSerialize methods, which Newtonsoft.Json calls to drop fields whose export flag is off, so
 * the same data serializes differently per account.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using Soneta.Handel;
using Soneta.Towary;
using static System.Net.Mime.MediaTypeNames;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.TrisoShop
{
    public class InsertUpdateTrisoShopProductsVariant : IInsertUpdate
    {
        /// <summary>
        /// Read only by the ShouldSerialize methods during serialization, so it must be non-null by
        /// the time the object is serialized.
        /// </summary>
        private ConfigAccount configAccount;
        public InsertUpdateTrisoShopProductsVariant(ConfigAccount _configAccount)
        {
            configAccount = _configAccount;
        }

        [JsonIgnore]
        public int tellatro_id { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        // ID
        public string? product_id { get; set; }

        // Symbol etc.
        public string? symbol { get; set; }
        /// <summary>
        /// Newtonsoft.Json pairs ShouldSerialize with the exact property name. Renaming symbol
        /// without renaming this method makes the field always serialized.
        /// </summary>
        public bool ShouldSerializesymbol() { return configAccount.TowaryCzySyncExportSku; }

        public string? ean { get; set; }
        public bool ShouldSerializeean() { return configAccount.TowaryCzySyncExportEan; }

        public decimal? price { get; set; }
        public bool ShouldSerializeprice() { return configAccount.TowaryCzySyncExportCena; }

        public string? price_kind { get; set; }
        /// <summary>
        /// price_kind and vat_value follow the same price flag as price, so the three are sent or
        /// omitted together.
        /// </summary>
        public bool ShouldSerializeprice_kind() { return configAccount.TowaryCzySyncExportCena; }

        public double? vat_value { get; set; }
        public bool ShouldSerializevat_value() { return configAccount.TowaryCzySyncExportCena; }

        public double? store { get; set; }
        public bool ShouldSerializestore() { return configAccount.TowaryCzySyncExportIlosc; }

        public double? weight { get; set; }
        public bool ShouldSerializeweight() { return configAccount.TowaryCzySyncExportWeight; }

        /// <summary>
        /// hidden has no ShouldSerialize method, so it is written whatever the export flags are.
        /// </summary>
        public int hidden { get; set; }

        public string? location { get; set; }
        public bool ShouldSerializelocation() { return configAccount.TowaryCzySyncExportLokalizacja; }

        // Attribute
        public List<InsertUpdateTrisoShopProductsVariantItem>? items { get; set; }

        public static IInsertUpdate GetByTowar(Towar towar, ConfigAccount configAccount)
        {
            // This module is bound to the item's own session and is used later for the price
            // lookup.
            HandelModule handelModule = HandelModule.GetInstance(towar.Session);

            string variant_id = towar.Features.GetString(configAccount.WariantyFeatureId);
            string product_id = string.Empty;

            // list of attributes (define there)
            List<InsertUpdateTrisoShopProductsVariantItem> items = new List<InsertUpdateTrisoShopProductsVariantItem>();    

            // The main product is read through a new session created from the same login. That
            // session is disposed at the end of the block, so only the copied feature string
            // leaves it.
            using (var session = towar.Session.Login.CreateSession(true, false))
            {
                HandelModule handelModuleSecure = HandelModule.GetInstance(session);
                // The item must have a main product, because its ID is dereferenced below without
                // a null check before being reloaded in the new session.
                Towar? towarGlownySecure = TowaryTools.GetTowarGlowny(towar, true);
                Towar? towarGlownySecureFromCurrentSession = handelModuleSecure.Towary.Towary[towarGlownySecure.ID];
                product_id = towarGlownySecureFromCurrentSession.Features.GetString(configAccount.TowaryFeatureId);

                // Option names and values come from the variant item itself, not from the main
                // product, even though they are read inside the session block.
                string featureOption1 = towar.Features.GetString(configAccount.WariantyFeatureOption1);
                string featureOption2 = towar.Features.GetString(configAccount.WariantyFeatureOption2);

                string featureOptionValue1 = towar.Features.GetString(configAccount.WariantyFeatureOptionValue1);
                string featureOptionValue2 = towar.Features.GetString(configAccount.WariantyFeatureOptionValue2);

                // A pair is added only when both its name and value are non-empty. For example,
                // option 1 with a name but an empty value is skipped while a complete option 2 is
                // kept, giving zero, one or two items.
                if (!string.IsNullOrEmpty(featureOption1) && !string.IsNullOrEmpty(featureOptionValue1))
                {
                    items.Add(new InsertUpdateTrisoShopProductsVariantItem()
                    {
                        name = featureOption1,
                        value = featureOptionValue1
                    });
                }

                if (!string.IsNullOrEmpty(featureOption2) && !string.IsNullOrEmpty(featureOptionValue2))
                {
                    items.Add(new InsertUpdateTrisoShopProductsVariantItem()
                    {
                        name = featureOption2,
                        value = featureOptionValue2
                    });
                }
            }


            decimal? price = null;
            // The price lookup runs only when price export is on. Otherwise price stays null, and
            // ShouldSerializeprice omits it anyway.
            if (configAccount.TowaryCzySyncExportCena)
                price = TowaryTools.GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(handelModule, towar, configAccount.TowaryDefinicjaCeny, configAccount.TowaryRodzajCeny);

            double? store = null;
            // Stock and weight depend on whether a feature name is configured, not on the export
            // flags. An unconfigured name leaves the value null.
            if (!string.IsNullOrEmpty(configAccount.TowaryFeatureIloscExport))
                store = towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);

            double? weight = null;
            if (!string.IsNullOrEmpty(configAccount.TowaryFeatureWeight))
                weight = towar.Features.GetDouble(configAccount.TowaryFeatureWeight);

            var body = new InsertUpdateTrisoShopProductsVariant(configAccount)
            {
                tellatro_id = towar.ID,
                ecommerce_id = variant_id,
                product_id = product_id,
                ean = towar.EAN,
                price = price,
                price_kind = configAccount.TowaryRodzajCeny == TowaryRodzajCeny.Netto ? "1" : "2",
                vat_value = (double)towar.ProcentVAT * 100,
                store = store,
                symbol = SyncTowaryHelpers.GetKodWithPrefiksAndSufiks(configAccount, towar, configAccount.TowaryCzySyncExportSku),
                weight = weight,
                location = !string.IsNullOrEmpty(configAccount.TowaryFeatureWarehouseLocation) ? towar.Features.GetString(configAccount.TowaryFeatureWarehouseLocation) : null,
                hidden = !string.IsNullOrEmpty(configAccount.TowaryFeatureIsActive) ? towar.Features.GetBool(configAccount.TowaryFeatureIsActive) ? 0 : 1 : 0,
                items = items
            };

            return body;
        }
    }

    public class InsertUpdateTrisoShopProductsVariantItem
    {
        public string? name { get; set; }
        public string? value { get; set; }
    }
}
