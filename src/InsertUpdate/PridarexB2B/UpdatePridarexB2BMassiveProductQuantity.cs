/*
 * Builds a bulk stock update in one of two shapes, chosen by TowaryCzyExportWszystkieMagazyny.
 * When it is set, each product gets an item with its exported quantity feature plus current stock
 * in every warehouse. Otherwise a flat map from e-commerce id to the quantity feature is built.
 * The unused collection is still returned empty, so both properties are present.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Handel;
using Soneta.Magazyny;
using Soneta.Towary;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B
{
    public class UpdatePridarexB2BMassiveProductQuantity
    {
        /// <summary>
        /// Filled only when per-warehouse export is switched off.
        /// </summary>
        public Dictionary<string, double?> products_quantities { get; set; }

        public List<UpdatePridarexB2BMassiveProductQuantityItem> products_quantities_mag { get; set; }

        public static UpdatePridarexB2BMassiveProductQuantity GetByTowary(List<Towar> towary, ConfigAccount configAccount)
        {
            var listOfProducts = new Dictionary<string, double?>();
            var listOfProductsMag = new List<UpdatePridarexB2BMassiveProductQuantityItem>();

            if (configAccount.TowaryCzyExportWszystkieMagazyny)
            {
                var handelModule = HandelModule.GetInstance(configAccount.Session);
                var magazyn = handelModule.Magazyny.Magazyny.WgSymbol;
                // The warehouse list is materialized once before the product loop, so every
                // product reports the same warehouses in the same order.
                var magazynList = magazyn.ToList();

                foreach (Towar towar in towary)
                {
                    var ecommerceId = towar.Features.GetString(configAccount.TowaryFeatureId);
                    var quantity = towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);
                    var listWarehooses = new List<UpdatePridarexB2BMassiveProductQuantityItemWarehouse>();

                    foreach (Magazyn magazynItem in magazynList)
                    {
                        // A fresh worker is created for each product-warehouse pair, with Towar
                        // and Magazyn set before StanRazem is read. For example, 100 products and
                        // 3 warehouses give 300 stock reads.
                        var stanMagazynu = new StanMagazynuWorker();
                        stanMagazynu.Towar = towar;
                        stanMagazynu.Magazyn = magazynItem;

                        listWarehooses.Add(new UpdatePridarexB2BMassiveProductQuantityItemWarehouse()
                        {
                            quantity = stanMagazynu.StanRazem.Value,
                            symbol = magazynItem.Symbol
                        });
                    }

                    // This quantity is the exported feature value, not a sum of the per-warehouse
                    // stocks.
                    listOfProductsMag.Add(new UpdatePridarexB2BMassiveProductQuantityItem()
                    {
                        id = ecommerceId,
                        quantity = quantity,
                        warehouses = listWarehooses
                    });
                }
            }
            else
            {
                foreach (Towar towar in towary)
                {
                    var ecommerceId = towar.Features.GetString(configAccount.TowaryFeatureId);
                    var quantity = towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);
                    // Add throws ArgumentException on a duplicate e-commerce id.
                    listOfProducts.Add(ecommerceId, quantity);
                }
            }

            return new UpdatePridarexB2BMassiveProductQuantity
            {
                products_quantities = listOfProducts,
                products_quantities_mag = listOfProductsMag
            };
        }
    }

    public class UpdatePridarexB2BMassiveProductQuantityItem
    {
        public string id { get; set; }
        public double? quantity { get; set; }
        public List<UpdatePridarexB2BMassiveProductQuantityItemWarehouse> warehouses { get; set; }
    }

    public class UpdatePridarexB2BMassiveProductQuantityItemWarehouse
    {
        public string symbol { get; set; }
        public double? quantity { get; set; }
    }
}
