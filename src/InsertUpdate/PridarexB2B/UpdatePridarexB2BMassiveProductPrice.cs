/*
 * Builds a bulk price update that maps each product's e-commerce id, read from a configured
 * feature, to a price. The price is looked up through TowaryTools using the configured price
 * definition name and price kind.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Business;
using Soneta.Handel;
using Soneta.Towary;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B
{
    public class UpdatePridarexB2BMassiveProductPrice
    {
        public Dictionary<string, decimal> products_prices { get; set; }

        public static UpdatePridarexB2BMassiveProductPrice GetByTowary(List<Towar> towary, ConfigAccount configAccount)
        {
            var listOfProducts = new Dictionary<string, decimal>();

            var handelModule = HandelModule.GetInstance(configAccount.Session);

            foreach (Towar towar in towary)
            {
                var ecommerceId = towar.Features.GetString(configAccount.TowaryFeatureId);
                // Dictionary.Add throws ArgumentException when two products carry the same
                // e-commerce id, which aborts the whole build.
                listOfProducts.Add(ecommerceId,
                    TowaryTools.GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(handelModule, towar,
                        configAccount.TowaryDefinicjaCeny, configAccount.TowaryRodzajCeny));
            }

            return new UpdatePridarexB2BMassiveProductPrice
            {
                products_prices = listOfProducts
            };
        }
    }
}
