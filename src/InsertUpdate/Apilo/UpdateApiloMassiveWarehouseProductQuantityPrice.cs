/*
 * Builds the list body for a bulk update of quantities, prices or both, for products that already
 * exist remotely. GetByTowary skips child cards (KartaPodrzedna) and every product whose stored id
 * parses to 0. exportMode is stored on each item, and its ShouldSerialize methods use it to pick
 * which of quantity and priceWithTax are sent. isWariant and exportMode themselves are never
 * serialized. A failure on one product is logged and that product is left out, so the rest are
 * still collected.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo
{
    public class UpdateApiloMassiveWarehouseProductQuantityPrice
    {
        public int id { get; set; }

        public double? quantity { get; set; }
        /// <summary>
        /// Sent for Ilosci and IlosciCeny and left out for Ceny.
        /// </summary>
        public bool ShouldSerializequantity() { return exportMode == ExportMode.Ilosci || exportMode == ExportMode.IlosciCeny; }

        public decimal? priceWithTax { get; set; }
        public bool ShouldSerializepriceWithTax() { return exportMode == ExportMode.Ceny || exportMode == ExportMode.IlosciCeny; }

        public bool isWariant { get; set; }
        /// <summary>
        /// Kept on the item for the caller but never written to JSON.
        /// </summary>
        public bool ShouldSerializeisWariant() { return false; }

        public ExportMode exportMode { get; set; }
        public bool ShouldSerializeexportMode() { return false; }

        public static List<UpdateApiloMassiveWarehouseProductQuantityPrice> GetByTowary(List<Soneta.Towary.Towar> towary, ConfigAccount configAccount, bool isWariant, ExportMode exportMode)
        {
            List<UpdateApiloMassiveWarehouseProductQuantityPrice> body = new();
            // Taken from the account's session and shared by every product in the loop.
            var handelModule = Soneta.Handel.HandelModule.GetInstance(configAccount.Session);
            foreach (var towar in towary.Where(t => t.Typ != Soneta.Towary.TypTowaru.KartaPodrzedna))
            {
                try
                {
                    var idString = towar.Features.GetString(configAccount.TowaryFeatureId);
                    var id = ToolsModel.ParseStringToInt(idString);
                    // Without a remote id there is nothing to update, so the product is skipped
                    // without a log entry.
                    if (id == 0)
                        continue;

                    // Quantity and price are read only when exportMode sends them, so a quantity
                    // export needs no price definition and a price export no quantity feature.
                    double? quantity = exportMode == ExportMode.Ceny ? null : towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);
                    // In Ilosci mode no price definition is read, so a missing definition cannot
                    // fail a quantity-only export.
                    decimal? price = exportMode == ExportMode.Ilosci ? null : TowaryTools.GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(
                        handelModule,
                        towar,
                        configAccount.TowaryDefinicjaCeny,
                        configAccount.TowaryRodzajCeny);

                    body.Add(new UpdateApiloMassiveWarehouseProductQuantityPrice()
                    {
                        isWariant = isWariant,
                        exportMode = exportMode,
                        id = id,
                        quantity = quantity,
                        priceWithTax = price
                    });
                }
                catch (System.Exception ex)
                {
                    // Logs the product and the exception message. Only this product is dropped
                    // from the list.
                    ToolsModel.SaveTellatroLog($"Błąd towaru przy dodawaniu do kolekcji/pobierania ilości/cen: '{towar}': '{ex.Message}'. Pominięto.");
                }
            }
            // Can be empty when every product was filtered out or failed.
            return body;
        }
    }
}
