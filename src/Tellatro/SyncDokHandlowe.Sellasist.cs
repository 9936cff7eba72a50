/*
 * Imports Sellasist orders and invoices as sales documents. Each fetch turns the shop's records
 * into SellasistDokument objects with SellasistPozycja lines, and importSellasistDokument writes
 * each one in its own edit session, finding goods through findSellasistTowar and the contractor
 * through findOrAddSellasistKontrahent. One counters dictionary is shared by every document of a
 * run and becomes the result box at the end. A failed fetch ends the run at once with an error
 * box, while a failure on one document is logged and counted and the next document is still tried.
 */
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Towary;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Exceptions;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Responses.Sellasist;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        /// <summary>A Sellasist order or invoice as the document it becomes.</summary>
        private class SellasistDokument
        {
            /// <summary>
            /// The shop's id; it is written to the DokHandloweFeatureId feature and is what the
            /// duplicate check searches for.
            /// </summary>
            public string Id;
            public string Symbol;
            /// <summary>
            /// Warehouse symbol; when empty the new document gets no warehouse.
            /// </summary>
            public string Magazyn;
            public string Nazwa;
            public string NIP;
            public string Email;
            /// <summary>
            /// Date.Empty here makes the document take today's date.
            /// </summary>
            public Date Data;
            public Adres Adres;
            /// <summary>
            /// Filled after the object is built; the list order becomes the line numbers (Lp) of
            /// the document.
            /// </summary>
            public List<SellasistPozycja> Pozycje = new List<SellasistPozycja>();
        }

        /// <summary>A line; Kod names the good directly (the delivery service), else it is paired by the shop's keys.</summary>
        private class SellasistPozycja
        {
            public string ProductId;
            public string Sku;
            public string Ean;
            public string Nazwa;
            /// <summary>
            /// Set only on the shipment line, which makes findSellasistTowar skip the pairing
            /// modes.
            /// </summary>
            public string Kod;
            public double Ilosc;
            /// <summary>
            /// Copied to the line unchanged, only converted to double.
            /// </summary>
            public decimal Cena;
            /// <summary>
            /// A percentage, such as 23 for 23%; null leaves the line's VAT definition unset.
            /// </summary>
            public double? Vat;
        }

        /// <summary>
        /// Orders from the account's start date (or the one order asked for) not yet in the ERP become
        /// documents of ZoSymbol; the shop's gross prices and VAT rates go to the lines, the shipment to a
        /// line of the delivery service.
        /// </summary>
        private static MessageBoxInformation importOrdersSellasist(ConfigAccount configAccount, ImportDocumentType importDocumentType, string documentId)
        {
            List<ResponseSellasistOrderGet> orders;
            try
            {
                // With ImportDocumentType.All no id is passed, so the id filter only applies when
                // a single order is asked for.
                orders = ResponseSellasistOrderGet.GetAllItems(configAccount, Date.Empty, Date.Empty, null, importDocumentType == ImportDocumentType.All ? null : documentId);
            }
            catch (Exception ex)
            {
                // A fetch failure ends the run before any counter is touched, so the user sees the
                // error instead of a zero summary.
                return getSellasistErrorMbox(configAccount, ex);
            }

            var counters = SyncTools.NewCounters();
            foreach (var order in orders)
            {
                // A missing billing address becomes an empty one, so the name, NIP and address
                // reads below cannot hit null.
                var address = order.bill_address ?? new ResponseSellasistOrderGetAddress();
                // The name is the company name, or else name and surname trimmed; with only a name
                // given, the trailing space is removed.
                var dokument = new SellasistDokument
                {
                    Id = order.id,
                    Symbol = configAccount.ZoSymbol,
                    Magazyn = configAccount.ZoMagazyn,
                    Data = order.date_dt,
                    Nazwa = string.IsNullOrEmpty(address.company_name) ? $"{address.name} {address.surname}".Trim() : address.company_name,
                    NIP = ToolsModel.ClearNip(address.company_nip),
                    Email = order.email,
                    Adres = new Adres { Ulica = address.street, NrDomu = address.home_number, NrLokalu = address.flat_number, KodPocztowyS = address.postcode, Miejscowosc = address.city, Poczta = address.city, KodKraju = address.country?.code ?? "PL", Telefon = address.phone },
                };
                // Missing quantity or price becomes 0 rather than failing the line.
                dokument.Pozycje.AddRange((order.carts ?? new ResponseSellasistOrderGetCart[0]).Select(c => new SellasistPozycja { ProductId = c.product_id, Sku = c.symbol, Ean = c.ean, Nazwa = c.name, Ilosc = c.quantity ?? 0, Cena = c.price ?? 0, Vat = c.tax_rate }));
                // Null shipment or null total makes the comparison false, so the delivery line is
                // added only for a positive cost.
                if (order.shipment?.total > 0)
                {
                    // Quantity 1 at the shipment total, paired by the delivery service code rather
                    // than by the shop's keys.
                    dokument.Pozycje.Add(new SellasistPozycja { Kod = configAccount.DokHandloweDostawaKod, Nazwa = order.shipment.name, Ilosc = 1, Cena = order.shipment.total.Value });
                }
                // Only ZoSymbol is searched for an existing copy of this order.
                importSellasistDokument(configAccount, dokument, new[] { configAccount.ZoSymbol }, counters);
            }
            return SyncTools.GetResultMbox(configAccount, "Import zamówień", counters);
        }

        /// <summary>
        /// Invoices from the account's start date (or the one asked for): a buyer with a NIP gets an invoice
        /// of FvSymbol, one without a receipt of ParSymbol; a kind whose sync is off is skipped.
        /// </summary>
        private static MessageBoxInformation importInvoicesSellasist(ConfigAccount configAccount, ImportDocumentType importDocumentType, string documentId)
        {
            List<ResponseSellasistInvoiceGet> invoices;
            try
            {
                invoices = ResponseSellasistInvoiceGet.GetAllItems(configAccount, importDocumentType, documentId);
            }
            catch (Exception ex)
            {
                return getSellasistErrorMbox(configAccount, ex);
            }

            var counters = SyncTools.NewCounters();
            foreach (var invoice in invoices)
            {
                // A missing buyer becomes an empty one; its empty NIP then makes the invoice a
                // receipt.
                var buyer = invoice.buyer ?? new ResponseSellasistInvoiceGetBuyer();
                string nip = ToolsModel.ClearNip(buyer.nip);
                // The kind depends only on whether a cleaned NIP remains, not on any type sent by
                // the shop.
                bool isFv = !string.IsNullOrEmpty(nip);
                if (!(isFv ? configAccount.FvCzySync : configAccount.ParCzySync))
                {
                    // Total is counted here because importSellasistDokument, which counts it
                    // otherwise, is not called for a skipped kind.
                    counters[SyncCounters.Total]++;
                    counters[SyncCounters.Skipped]++;
                    continue;
                }
                var dokument = new SellasistDokument
                {
                    Id = invoice.id,
                    Symbol = isFv ? configAccount.FvSymbol : configAccount.ParSymbol,
                    Magazyn = isFv ? configAccount.FvMagazyn : configAccount.ParMagazyn,
                    Data = invoice.issue_date_dt,
                    Nazwa = buyer.name,
                    NIP = nip,
                    Email = buyer.email,
                    Adres = new Adres { Ulica = buyer.street, KodPocztowyS = buyer.postcode, Miejscowosc = buyer.city, Poczta = buyer.city, KodKraju = buyer.country ?? "PL" },
                };
                dokument.Pozycje.AddRange((invoice.lines ?? new ResponseSellasistInvoiceGetLine[0]).Select(l => new SellasistPozycja { ProductId = l.product_id, Sku = l.symbol, Ean = l.ean, Nazwa = l.name, Ilosc = l.quantity, Cena = l.price_gross, Vat = l.vat }));
                // Both FvSymbol and ParSymbol are searched, so a shop invoice already imported as
                // either kind is not added again.
                importSellasistDokument(configAccount, dokument, new[] { configAccount.FvSymbol, configAccount.ParSymbol }, counters);
            }
            return SyncTools.GetResultMbox(configAccount, "Import faktur i paragonów", counters);
        }

        /// <summary>
        /// Logs the fetch failure with its exception and returns the same text as an error box for
        /// the whole run.
        /// </summary>
        private static MessageBoxInformation getSellasistErrorMbox(ConfigAccount configAccount, Exception ex)
        {
            ToolsModel.SaveLog($"Konto '{configAccount.Name}': {ex.Message}", null, configAccount.Session, 2, "SyncDokHandlowe.Sellasist", ex);
            return ToolsModel.GetMbox("Błąd", $"Konto '{configAccount.Name}': {ex.Message}", MessageBoxInformationType.Error);
        }

        /// <summary>
        /// Adds the document unless one of the given symbols already carries its shop id (for this account);
        /// an error is logged and counted.
        /// </summary>
        private static void importSellasistDokument(ConfigAccount configAccount, SellasistDokument dokument, string[] symbole, Dictionary<SyncCounters, int> counters)
        {
            // Counted before the try, so a failing document is still part of the total.
            counters[SyncCounters.Total]++;
            try
            {
                // Found by shop id among the given symbols; a match is a skip, not an error.
                if (DokHandloweTools.FindByEcommerceId(configAccount.Session, configAccount, symbole, dokument.Id) != null)
                {
                    counters[SyncCounters.Skipped]++;
                    return;
                }

                // Read outside the edit session; an empty name means that feature is not written.
                string featureType = TellatroConfig.GetDokFeatureAccountType(configAccount.Session);
                string featureName = TellatroConfig.GetDokFeatureAccountName(configAccount.Session);
                SyncTools.SaveInEditSession(configAccount.Session, session =>
                {
                    HandelModule hm = HandelModule.GetInstance(session);
                    // Everything that can fail is found before the first row is added.
                    DefDokHandlowego definicja = hm.DefDokHandlowych.WgSymbolu[dokument.Symbol] ?? throw new ExceptionWithoutStack($"Nie znaleziono definicji dokumentu '{dokument.Symbol}'.");
                    // One good per line, in line order; the first line that cannot be paired
                    // throws and ends this document.
                    List<Towar> towary = dokument.Pozycje.Select(p => findSellasistTowar(configAccount, hm, p)).ToList();

                    // The contractor lookup runs inside the same edit session, so a contractor
                    // added for it is saved only together with the document.
                    DokumentHandlowy dok = hm.DokHandlowe.AddRow(new DokumentHandlowy
                    {
                        Definicja = definicja,
                        Data = dokument.Data == Date.Empty ? Date.Today : dokument.Data,
                        Kontrahent = findOrAddSellasistKontrahent(configAccount, session, dokument),
                        Magazyn = string.IsNullOrEmpty(dokument.Magazyn) ? null : hm.Magazyny.Magazyny.WgSymbol[dokument.Magazyn],
                    });
                    // The shop id that later runs find through FindByEcommerceId to skip this
                    // document.
                    dok.Features[configAccount.DokHandloweFeatureId] = dokument.Id;
                    if (!string.IsNullOrEmpty(featureType))
                    {
                        dok.Features[featureType] = configAccount.Type.ToString();
                    }
                    if (!string.IsNullOrEmpty(featureName))
                    {
                        dok.Features[featureName] = configAccount.Name;
                    }
                    // Loops over towary, which has the same count and order as dokument.Pozycje.
                    for (int i = 0; i < towary.Count; i++)
                    {
                        SellasistPozycja p = dokument.Pozycje[i];
                        hm.PozycjeDokHan.AddRow(new PozycjaDokHandlowego
                        {
                            Dokument = dok,
                            Lp = i + 1,
                            Towar = towary[i],
                            Ilosc = new Quantity(p.Ilosc),
                            Cena = new DoubleCy((double)p.Cena),
                            DefinicjaStawki = p.Vat == null ? null : new DefinicjaStawkiVat(p.Vat.Value.ToString(CultureInfo.InvariantCulture) + "%", (decimal)p.Vat.Value / 100m),
                            Opis = towary[i].Kod == configAccount.DokHandloweBrakTowaruKod ? p.Nazwa : null,
                        });
                    }
                });
                // Reached only after the edit session was committed and saved.
                counters[SyncCounters.Added]++;
            }
            catch (Exception ex)
            {
                counters[SyncCounters.Errors]++;
                // Logged with the shop id, as the document may never have been created.
                ToolsModel.SaveLog($"Konto '{configAccount.Name}', dokument '{dokument.Id}': {ex.Message}", null, configAccount.Session, 2, "SyncDokHandlowe.Sellasist", ex);
            }
        }

        /// <summary>
        /// The good of a line by the account's pairing mode for documents (ID, SKU feature, code, EAN); else the
        /// account's good for a missing one; with neither the line fails.
        /// </summary>
        private static Towar findSellasistTowar(ConfigAccount configAccount, HandelModule hm, SellasistPozycja p)
        {
            Towary towary = hm.Towary.Towary;
            if (p.Kod != null)
            {
                // The delivery line is found by code only; if the code is missing the document
                // fails.
                return towary.WgKodu[p.Kod] ?? throw new ExceptionWithoutStack($"Nie znaleziono usługi dostawy o kodzie '{p.Kod}'.");
            }

            SposobParowaniaTowarow sposob = configAccount.DokHandloweSposobParowaniaTowarow;
            // The SKU with the account's prefix and suffix removed, so it can be compared with the
            // ERP's values.
            string sku = SyncTowaryHelpers.GetKodWithoutPrefiksAndSufiks(configAccount, p.Sku);
            Towar towar = null;
            // IdEan tries the product id first; if it is empty or nothing is found, the EAN step
            // below still runs.
            if ((sposob == SposobParowaniaTowarow.ID || sposob == SposobParowaniaTowarow.IdEan) && !p.ProductId.IsNullOrEmptyOrZero())
            {
                towar = SyncTowaryHelpers.GetTowarByFeatureId(configAccount, hm, configAccount.TowaryFeatureId, p.ProductId, false);
            }
            else if (sposob == SposobParowaniaTowarow.Sku && !string.IsNullOrEmpty(sku))
            {
                // By the SKU feature; with several matches the first one is taken.
                towar = towary[new FieldCondition.Equal("Features." + configAccount.TowaryFeatureSku, sku)].FirstOrDefault();
            }
            else if (sposob == SposobParowaniaTowarow.SkuKod && !string.IsNullOrEmpty(sku))
            {
                towar = towary.WgKodu[sku];
            }
            // The EAN is tried only when the earlier step found nothing; for example IdEan with an
            // empty product id reaches this lookup directly.
            if (towar == null && (sposob == SposobParowaniaTowarow.Ean || sposob == SposobParowaniaTowarow.IdEan) && !string.IsNullOrEmpty(p.Ean))
            {
                towar = towary.WgEAN[p.Ean].FirstOrDefault();
            }
            else if (sposob == SposobParowaniaTowarow.EanKodyWlasne && !string.IsNullOrEmpty(p.Ean))
            {
                // EanKodyWlasne searches barcodes of goods, not the EAN field, and takes the
                // record the barcode belongs to.
                RowCondition rc = new FieldCondition.Equal("Kod", p.Ean) & new FieldCondition.Equal("PodTypKodu", PodTypKodu.Towary);
                towar = CoreModule.GetInstance(hm.Session).KodyKreskowe.WgKodu[rc].FirstOrDefault()?.Zapis as Towar;
            }
            // Any mode that finds nothing falls back to the account's missing-good code when one
            // is set.
            if (towar == null && !string.IsNullOrEmpty(configAccount.DokHandloweBrakTowaruKod))
            {
                towar = towary.WgKodu[configAccount.DokHandloweBrakTowaruKod];
            }
            // Throws when even the fallback code names no good, which fails the whole document.
            return towar ?? throw new ExceptionWithoutStack($"Nie znaleziono towaru '{p.Nazwa}' (ID: '{p.ProductId}', SKU: '{p.Sku}', EAN: '{p.Ean}').");
        }

        /// <summary>
        /// The contractor by the account's pairing mode: by NIP, or by the feature of the ID / external id
        /// holding the buyer's e-mail (Sellasist gives no customer id); else a new one with the shop's data.
        /// </summary>
        private static Kontrahent findOrAddSellasistKontrahent(ConfigAccount configAccount, Session session, SellasistDokument dokument)
        {
            Kontrahenci kontrahenci = CRMModule.GetInstance(session).Kontrahenci;
            Kontrahent kontrahent = null;
            string featureId = null;
            if (configAccount.KontrahenciImportSposobParowania == SposobParowaniaKontrahentow.NIP)
            {
                kontrahent = string.IsNullOrEmpty(dokument.NIP) ? null : kontrahenci.WgNIP[dokument.NIP];
            }
            else
            {
                // For any mode but NIP the buyer's e-mail is matched against the ID or external id
                // feature.
                featureId = configAccount.KontrahenciImportSposobParowania == SposobParowaniaKontrahentow.ID ? configAccount.KontrahenciFeatureId : configAccount.KontrahenciFeatureExternalId;
                if (!string.IsNullOrEmpty(featureId) && !string.IsNullOrEmpty(dokument.Email))
                {
                    // With several matches the first one is used.
                    kontrahent = kontrahenci[new FieldCondition.Equal("Features." + featureId, dokument.Email)].FirstOrDefault();
                }
            }
            if (kontrahent != null)
            {
                return kontrahent;
            }

            // The new contractor's code is the NIP, else the e-mail, else the name.
            kontrahent = kontrahenci.AddRow(new Kontrahent
            {
                Kod = !string.IsNullOrEmpty(dokument.NIP) ? dokument.NIP : !string.IsNullOrEmpty(dokument.Email) ? dokument.Email : dokument.Nazwa,
                Nazwa = dokument.Nazwa,
                NIP = dokument.NIP,
                EMAIL = dokument.Email,
                Adres = dokument.Adres,
            });
            // In NIP mode featureId stays null, so a contractor added there gets no e-mail
            // feature.
            if (!string.IsNullOrEmpty(featureId) && !string.IsNullOrEmpty(dokument.Email))
            {
                kontrahent.Features[featureId] = dokument.Email;
            }
            return kontrahent;
        }
    }
}
