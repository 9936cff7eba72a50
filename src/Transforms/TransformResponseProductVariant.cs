/*
 * Converts the variant lists from each store platform into one common variant shape.
 * GetByAccountType takes the untyped variantList and, based on the account type, hands it to a
 * mapper for that platform. Each mapper casts the items to its platform's variant type and copies
 * the fields across. Several mappers first fetch lookup data for the account once, such as option
 * values, stock entries or attributes, and share it across all variants. Account types not listed
 * yield an empty list.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses.Baselinker;
using telverio.EcommerceSync.UI.Models.Responses.Magento;
using telverio.EcommerceSync.UI.Models.Responses.PrestaShop;
using telverio.EcommerceSync.UI.Models.Responses.Sellasist;
using telverio.EcommerceSync.UI.Models.Responses.Shoper;
using telverio.EcommerceSync.UI.Models.Responses.TrisoShop;
using telverio.EcommerceSync.UI.Models.Responses.WooCommerce;
using telverio.EcommerceSync.UI.Models.Tools;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Transforms
{
    public class TransformResponseProductVariant
    {
        public string id { get; set; }

        public string name { get; set; }

        /// <summary>
        /// Null when name is null. Otherwise the trimmed name is cut to at most 200 characters: a
        /// 250-character name keeps its first 200, and a 12-character name is unchanged.
        /// </summary>
        public string name_trimmed_200 => name?.Trim().Substring(0, System.Math.Min(name.Trim().Length, 200));

        public string ean { get; set; }

        public string product_id { get; set; }

        public decimal? price { get; set; }

        public double? quantity { get; set; }

        public double? weight { get; set; }

        public string description { get; set; }

        public string sku { get; set; }

        public string location { get; set; }

        /// <summary>
        /// Only the Shoper mapper sets this flag. Every other mapper leaves it false.
        /// </summary>
        public bool is_main_product_variant { get; set; }

        /// <summary>
        /// Set by the Shoper, Magento and Sellasist mappers. The others leave it false.
        /// </summary>
        public bool is_active { get; set; }

        public Dictionary<string, string> options { get; set; }

        public Dictionary<string, string> extra_fields { get; set; }

        /// <summary>
        /// Holds one value for each configurable option, in the dictionary's order, with an empty
        /// string when the variant lacks that attribute.
        /// </summary>
        public List<string> magento_configurable_product_options_values { get; set; }

        /// <summary>
        /// parentName is used only for Sellasist and TrisoShop, and
        /// magento_configurable_product_options only for Magento. Baselinker and SellRocket share a
        /// branch that picks the inventory-based mapper when BaselinkerIsProductNewApi is set.
        /// </summary>
        public static List<TransformResponseProductVariant> GetByAccountType(ConfigAccount configAccount, object variantList, string parentName = null, Dictionary<string, string> magento_configurable_product_options = null)
        {
            var list = new List<TransformResponseProductVariant>();

            switch (configAccount.Type)
            {
                case EcommerceType.Baselinker:
                case EcommerceType.SellRocket:
                    // These branches pass variantList as List<object> and the mapper casts each
                    // item. The Shoper, PrestaShop and WooCommerce mappers take it as an already
                    // typed list.
                    if (configAccount.BaselinkerIsProductNewApi)
                    {
                        list = getByBaselinkerInventory(configAccount, variantList as List<object>);
                    }
                    else
                    {
                        list = getByBaselinker(variantList as List<object>);
                    }
                    break;

                case EcommerceType.Shoper:
                    list = getByShoper(configAccount, variantList);
                    break;

                case EcommerceType.PrestaShop:
                    list = getByPrestaShop(configAccount, variantList);
                    break;

                case EcommerceType.WooCommerce:
                    list = getByWooCommerce(configAccount, variantList);
                    break;

                case EcommerceType.Magento:
                    list = getByMagento(configAccount, variantList as List<object>, magento_configurable_product_options);
                    break;

                case EcommerceType.Sellasist:
                    list = getBySellasist(configAccount, variantList as List<object>, parentName);
                    break;

                case EcommerceType.TrisoShop:
                    list = getByTrisoShop(configAccount, variantList as List<object>, parentName);
                    break;

                default:
                    break;
            }

            return list;
        }

        private static List<TransformResponseProductVariant> getByBaselinkerInventory(ConfigAccount configAccount, List<object> variantList)
        {
            // Cast is lazy, so each item is converted when the loop reaches it. An item of another
            // type throws InvalidCastException at that point.
            var variants = variantList.Cast<ResponseBaselinkerInventoryProductGetDataProductVariant>();
            var newVariants = new List<TransformResponseProductVariant>();

            // The account's default price group and warehouse pick one price, one stock level and
            // one location for every variant.
            var priceGroup = configAccount.ProductsInventory.default_price_group;
            var warehouse = configAccount.ProductsInventory.default_warehouse;

            foreach (var variant in variants)
            {
                var price = variant.GetDefaultPrice(priceGroup);
                var stock = variant.GetDefaultStock(warehouse);
                var location = variant.GetDefaultLocation(warehouse);

                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean,
                    id = variant.id,
                    name = variant.name,
                    price = price,
                    quantity = stock,
                    location = location,
                    sku = variant.sku,
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByBaselinker(List<object> variantList)
        {
            var variants = variantList.Cast<ResponseBaselinkerProductGetDataProductVariant>();
            var newVariants = new List<TransformResponseProductVariant>();

            foreach (var variant in variants)
            {
                // The older Baselinker shape carries price and quantity on the variant itself. It
                // has no location.
                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean,
                    id = variant.variant_id,
                    name = variant.name,
                    price = variant.price,
                    quantity = variant.quantity,
                    sku = variant.sku
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByShoper(ConfigAccount configAccount, object variantList)
        {
            var variants = variantList as List<ResponseShoperProductStockGetListProductStock>;
            var newVariants = new List<TransformResponseProductVariant>();

            // Every option value for the account is fetched once per call and then passed to each
            // variant to build its name.
            var options = ResponseShoperOptionValueGetList.GetAllOptionsValues(configAccount, null);

            foreach (var variant in variants)
            {
                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean,
                    id = variant.stock_id,
                    name = variant.getName(options),
                    price = variant.price,
                    product_id = variant.product_id,
                    quantity = variant.stock,
                    weight = variant.weight,
                    is_main_product_variant = !variant.extended_flag,
                    sku = variant.code,
                    options = variant.getOptionsDictionary(),
                    is_active = variant.active_bool,
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByPrestaShop(ConfigAccount configAccount, object variantList)
        {
            var variants = variantList as List<ResponsePrestaShopCombinationGetListCombination>;
            var newVariants = new List<TransformResponseProductVariant>();

            // GetAllStockAvailables runs once here. The Where filter is lazy and runs again for
            // each variant, keeping only entries tied to a combination.
            var stockAvailables = ResponsePrestaShopStockAvailableGetList.GetAllStockAvailables(configAccount)
                .Where(sa => !sa.id_product_attribute.IsNullOrEmptyOrZero());

            var productOptionValues = ResponsePrestaShopProductOptionValueGetList.GetAllProductOptionValues(configAccount, null);

            foreach (var variant in variants)
            {
                // A combination's stock entry is matched through id_product_attribute. With no
                // match, quantity falls back to 0.
                var stockAvailable = stockAvailables.Where(sa => sa.id_product_attribute == variant.id).FirstOrDefault();

                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean13,
                    id = variant.id,
                    name = variant.getName(productOptionValues),
                    price = variant.price,
                    product_id = variant.id_product,
                    quantity = stockAvailable?.quantity ?? 0,
                    weight = variant.weight,
                    sku = variant.reference,
                    options = variant.getOptionsDictionary(productOptionValues),
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByWooCommerce(ConfigAccount configAccount, object variantList)
        {
            var variants = variantList as List<ResponseWooCommerceProductVariationGetList>;
            var newVariants = new List<TransformResponseProductVariant>();

            // Attribute terms are fetched once per call and are needed to turn each variation's
            // attributes into the options dictionary.
            var productAttributeTerms = SyncTowaryHelpers.GetWooCommerceProductAttributeTerms(configAccount);

            foreach (var variant in variants)
            {
                // WooCommerce variations get no ean, and price comes from regular_price.
                newVariants.Add(new TransformResponseProductVariant()
                {
                    id = variant.id,
                    name = variant.getName(),
                    price = variant.regular_price,
                    product_id = variant.product_id,
                    quantity = variant.stock_quantity,
                    weight = variant.weight,
                    sku = variant.sku,
                    options = variant.getOptionsDictionary(productAttributeTerms)
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByMagento(ConfigAccount configAccount, List<object> variantList, Dictionary<string, string> magento_configurable_product_options)
        {
            var variants = variantList.Cast<ResponseMagentoProductGetListProduct>();
            var newVariants = new List<TransformResponseProductVariant>();

            // All product attributes are fetched once and used to build the extra fields of every
            // variant.
            var productAttributes = ResponseMagentoProductAttributeGetList.GetAllProductAttributes(configAccount);

            foreach (var variant in variants)
            {
                var attributesValues = new List<string>();
                if (magento_configurable_product_options != null)
                {
                    // The dictionary value is the attribute code to look up, and the key is not
                    // used. Example: {"93": "color"} reads the custom attribute whose code is
                    // "color".
                    foreach (var option in magento_configurable_product_options)
                    {
                        var caValueField = variant.custom_attributes.Where(ca => ca.attribute_code == option.Value).FirstOrDefault();
                        // An empty string stands in for a missing attribute, so each position
                        // still matches its option.
                        attributesValues.Add(caValueField?.value.ToString() ?? string.Empty);
                    }
                }
                var extraFields = SyncTowaryHelpers.GetMagentoExtraFields(configAccount, variant.custom_attributes, productAttributes);

                newVariants.Add(new TransformResponseProductVariant()
                {
                    id = variant.id,
                    name = variant.name,
                    price = variant.price,
                    quantity = variant.extension_attributes.stock_item.qty,
                    sku = variant.sku,
                    weight = variant.weight,
                    is_active = variant.status == "1",
                    magento_configurable_product_options_values = attributesValues,
                    extra_fields = extraFields
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getBySellasist(ConfigAccount configAccount, List<object> variantList, string parentName)
        {
            var variants = variantList.Cast<ResponseSellasistProductGetVariant>();
            var newVariants = new List<TransformResponseProductVariant>();

            // Variant properties are loaded once and are needed to build each variant's options.
            var variantProperties = ResponseSellasistVariantPropertyGetList.GetAll(configAccount);

            foreach (var variant in variants)
            {
                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean,
                    id = variant.id,
                    name = variant.getName(parentName),
                    price = variant.price,
                    quantity = variant.quantity,
                    sku = variant.symbol,
                    is_active = variant.status == "1",
                    options = variant.getOptions(variantProperties),
                });
            }

            return newVariants;
        }

        private static List<TransformResponseProductVariant> getByTrisoShop(ConfigAccount configAccount, List<object> variantList, string parentName)
        {
            var variants = variantList.Cast<ResponseTrisoShopProductsDetailsDetailVariant>();
            var newVariants = new List<TransformResponseProductVariant>();

            foreach (var variant in variants)
            {
                newVariants.Add(new TransformResponseProductVariant()
                {
                    ean = variant.ean,
                    id = variant.id,
                    name = variant.getName(parentName),
                    price = variant.price_gross,
                    quantity = variant.store,
                    location = variant.stores?.FirstOrDefault()?.location,
                    sku = variant.symbol,
                    options = variant.getOptions(),
                });
            }

            return newVariants;
        }
    }
}
