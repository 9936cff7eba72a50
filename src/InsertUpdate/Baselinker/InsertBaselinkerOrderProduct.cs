using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Tellatro;
using System;
using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker
{
    // https://api.baselinker.com/?do=addOrder (products)
    public class InsertBaselinkerOrderProduct : IInsertUpdate
    {
        [JsonIgnore] public int tellatro_id { get; set; }

        /// <summary>
        /// Storage of the product in Baselinker (e.g. "db"); left out when not given.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string storage { get; set; }

        public string product_id { get; set; }
        public string name { get; set; }
        public string sku { get; set; }
        public string ean { get; set; }
        public double price_brutto { get; set; }
        public decimal tax_rate { get; set; }
        public double quantity { get; set; }

        [JsonIgnore] public string ecommerce_id { get; set; }

        /// <summary>
        /// One order line: the good's name, code and EAN, its shop id (when the feature is configured), the
        /// gross price after discount, the VAT rate in percent (0.23 is sent as 23) and the quantity.
        /// </summary>
        public static IInsertUpdate GetByPozycja(PozycjaDokHandlowego pozycja, ConfigAccount configAccount, string storage)
        {
            return new InsertBaselinkerOrderProduct
            {
                tellatro_id = pozycja.ID,
                storage = storage,
                product_id = string.IsNullOrEmpty(configAccount.TowaryFeatureId) ? null : pozycja.Towar.Features.GetString(configAccount.TowaryFeatureId),
                name = pozycja.Towar.Nazwa,
                sku = pozycja.Towar.Kod,
                ean = pozycja.Towar.EAN,
                price_brutto = pozycja.CenaBruttoPoRabacie.Value,
                tax_rate = Math.Round((decimal)pozycja.DefinicjaStawki.Stawka.Procent * 100, 2),
                quantity = pozycja.Ilosc.Value
            };
        }
    }
}
