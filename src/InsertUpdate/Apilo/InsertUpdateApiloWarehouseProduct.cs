/*
 * Builds the JSON body for creating or updating one warehouse product from a Soneta Towar.
 * GetByTowar reads the stored remote id from a configured feature, and an id of 0 switches to
 * insert mode. Each instance keeps the account config and that mode, so Newtonsoft's
 * ShouldSerialize methods can leave out the fields the account does not export. In insert mode id
 * is left out, while sku, name and tax are always sent. The JsonIgnore properties carry the local
 * and remote ids for the caller and are not sent.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Towary;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo
{
    public class InsertUpdateApiloWarehouseProduct : IInsertUpdate
    {
        // info: pola w zdarzeniu ShouldSerialize{NazwaPola} muszą być dostosowane do modelu zapytania do api.
        ConfigAccount configAccount;
        /// <summary>
        /// True when no remote id was stored. It decides whether id is sent and forces sku, name
        /// and tax into the body.
        /// </summary>
        bool insertMode;


        /// <summary>
        /// Instances that get serialized are built through the other constructor, because the
        /// ShouldSerialize methods read configAccount.
        /// </summary>
        public InsertUpdateApiloWarehouseProduct() { }
        public InsertUpdateApiloWarehouseProduct(ConfigAccount configAccount, bool insertMode)
        {
            this.configAccount = configAccount;
            this.insertMode = insertMode;
        }

        [JsonIgnore]
        public int tellatro_id { get; set; }
        [JsonIgnore]
        public string ecommerce_id
        {
            get
            {
                // 0 means the product has no remote counterpart yet, so the caller gets null; an
                // id of 57 gives "57".
                if (id == 0) return null;
                else return id.ToString();
            }
        }

        public int id { get; set; }
        /// <summary>
        /// id is sent only on update, so an insert lets the remote side assign it.
        /// </summary>
        public bool ShouldSerializeid() { return !insertMode; }
        public string sku { get; set; }
        public bool ShouldSerializesku() { return configAccount.TowaryCzySyncExportSku || insertMode; }
        public string name { get; set; }
        public bool ShouldSerializename() { return configAccount.TowaryCzySyncExportNazwa || insertMode; }
        public int? tax { get; set; }
        public bool ShouldSerializetax() { return configAccount.TowaryCzySyncExportStVat || insertMode; }
        public int status { get; set; }
        public string[] categories { get; set; }
        /// <summary>
        /// categories, ean, price, weight and description follow only the account flags and are not
        /// forced by insert mode.
        /// </summary>
        public bool ShouldSerializecategories() { return configAccount.TowaryCzySyncExportCategory; }
        public string ean { get; set; }
        public bool ShouldSerializeean() { return configAccount.TowaryCzySyncExportEan; }
        public int? quantity { get; set; }
        public decimal? priceWithTax { get; set; }
        public bool ShouldSerializepriceWithTax() { return configAccount.TowaryCzySyncExportCena; }
        public double? weight { get; set; }
        public bool ShouldSerializeweight() { return configAccount.TowaryCzySyncExportWeight; }
        public string description { get; set; }
        public bool ShouldSerializedescription() { return configAccount.TowaryCzySyncExportDescription; }

        public static IInsertUpdate GetByTowar(Towar towar, ConfigAccount configAccount)
        {
            var handelModule = Soneta.Handel.HandelModule.GetInstance(towar.Session);

            // id
            string idString = towar.Features.GetString(configAccount.TowaryFeatureId);
            int id = ToolsModel.ParseStringToInt(idString);
            // A parsed id of 0 means nothing exists remotely yet, so the body is built for an
            // insert.
            bool insertMode = id == 0;

            // sku
            string? sku = SyncTowaryHelpers.GetKodWithPrefiksAndSufiks(configAccount, towar, configAccount.TowaryCzySyncExportSku || insertMode);

            // categories
            List<string>? categories = configAccount.TowaryCzySyncExportCategory
                ? TowaryTools.GetDictItemEcommerceId(towar, configAccount, SyncDictionaryItemsType.Categories, true)
                : null;

            // name
            string? wariantNazwaWybrana = towar.Features.GetString(configAccount.WariantyFeatureProductName);
            // A non-empty variant name feature wins over Towar.Nazwa.
            string name = string.IsNullOrEmpty(wariantNazwaWybrana) ? towar.Nazwa : wariantNazwaWybrana;

            // definicja_ceny
            double? tax = null;
            // Price stays null unless price export is on. Tax, set below, is ProcentVAT times 100,
            // so a ProcentVAT of 0.23 gives 23, which the returned model truncates to int.
            decimal? cenaTowaru = null;
            if (configAccount.TowaryCzySyncExportCena)
            {
                var nazwaDefinicji = configAccount.TowaryDefinicjaCeny;
                // A missing price definition throws, and no body is built for this product; the
                // message names the definition.
                var definicja = handelModule.Towary.DefinicjeCen[nazwaDefinicji]
                    ?? throw new System.Exception($"Nie znaleziono definicji ceny o nazwie: '{nazwaDefinicji}'.");
                var ceny = towar.Ceny[definicja];
                // Gross or net is chosen by TowaryRodzajCeny, and either one is sent in
                // priceWithTax.
                cenaTowaru = (decimal?)(configAccount.TowaryRodzajCeny == TowaryRodzajCeny.Brutto ? ceny.Brutto : ceny.Netto).Value;
            }

            // vatRate (StVat)
            if (configAccount.TowaryCzySyncExportStVat || insertMode)
                tax = (double)towar.ProcentVAT * 100;

            // model do zwrócenia
            // quantity and status have no ShouldSerialize method, so they are always serialized,
            // with quantity as null when stock export is off.
            return new InsertUpdateApiloWarehouseProduct(configAccount, insertMode)
            {
                tellatro_id = towar.ID,
                id = id,
                sku = sku,
                name = (configAccount.TowaryCzySyncExportNazwa || insertMode) ? name : null,
                tax = tax == null ? null : (int)tax,
                status = towar.Features.GetBool(configAccount.TowaryFeatureIsActive) ? 1 : 0,
                categories = categories?.ToArray(),
                ean = configAccount.TowaryCzySyncExportEan ? towar.EAN : null,
                quantity = !configAccount.TowaryCzySyncExportIlosc ? null : (int?)towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport),
                priceWithTax = cenaTowaru,
                weight = !configAccount.TowaryCzySyncExportWeight ? null : (double?)towar.Features.GetDouble(configAccount.TowaryFeatureWeight),
                description = configAccount.TowaryCzySyncExportDescription ? towar.Features.GetString(configAccount.TowaryFeatureDescription) : null
            };
        }
    }
}
