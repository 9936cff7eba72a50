/*
 * Builds one batch body of stock and price updates for many goods items. GetByTowary skips
 * services and reads each item's shop id, optional variant id, stock feature and price. Any item
 * whose read throws is logged and skipped, so one failing item does not stop the batch. Each entry
 * keeps the export mode and the variant flag, and its ShouldSerialize methods use them to decide
 * whether store, price and variant_id appear.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Handel;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.TrisoShop
{
    public class UpdateTrisoShopProductsBasic
    {
        public List<UpdateTrisoShopProductsBasicProduct>? products { get; set; }

        public static UpdateTrisoShopProductsBasic GetByTowary(List<Towar> towary, ConfigAccount configAccount, bool isWariant, ExportMode exportMode)
        {
            List<UpdateTrisoShopProductsBasicProduct> products = new List<UpdateTrisoShopProductsBasicProduct>();
            // Prices are looked up through the configuration's session rather than each item's own
            // session.
            HandelModule handelModule = HandelModule.GetInstance(configAccount.Session);

            // Items of type Usługa are filtered out before any feature is read.
            foreach (var towar in towary.Where(t => t.Typ != TypTowaru.Usługa))
            {
                try
                {
                    products.Add(new UpdateTrisoShopProductsBasicProduct(exportMode, isWariant)
                    {
                        id = towar.Features.GetString(configAccount.TowaryFeatureId),
                        variant_id = !string.IsNullOrEmpty(configAccount.WariantyFeatureId) ? towar.Features.GetString(configAccount.WariantyFeatureId) : null,
                        store = towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport),
                        price = TowaryTools.GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(handelModule, towar, configAccount.TowaryDefinicjaCeny, configAccount.TowaryRodzajCeny),
                    });
                } 
                catch (Exception ex)
                {
                    // The failing item is logged with the exception message and left out of
                    // products. If every item fails, products is an empty list rather than null.
                    ToolsModel.SaveTellatroLog("Błąd towaru przy dodawaniu do kolekcji/pobierania ilości/cen: '" + towar +
                        "': '" + ex.Message + "'. Pominięto.");                
                }
            }

            return new UpdateTrisoShopProductsBasic()
            {
                products = products
            };
        }
    }

    public class UpdateTrisoShopProductsBasicProduct
    {
        ExportMode exportMode;
        bool isWariant;

        public UpdateTrisoShopProductsBasicProduct(ExportMode _exportMode, bool _isWariant)
        {
            exportMode = _exportMode;
            isWariant = _isWariant;
        }

        public string? id { get; set; }
        public string? variant_id { get; set; }
        public bool ShouldSerializevariant_id() { return isWariant; }

        public double? store { get; set; }
        /// <summary>
        /// Stock is sent in Ilosci and IlosciCeny modes, and price in Ceny and IlosciCeny. For
        /// example, mode Ceny yields entries with id and price only, plus variant_id when isWariant
        /// is true.
        /// </summary>
        public bool ShouldSerializestore() { return exportMode == ExportMode.Ilosci || exportMode == ExportMode.IlosciCeny; }

        public decimal? price { get; set; }
        public bool ShouldSerializeprice() { return exportMode == ExportMode.Ceny || exportMode == ExportMode.IlosciCeny; }
    }
}
