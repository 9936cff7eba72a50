/*
 * Turns a trade document into an Apilo order payload with one item per document position.
 * GetByDokument first runs four checks in a fixed order: status, not yet exported, delivery
 * method, and a matching own order source. It throws ExceptionWithoutStack with a "skipped"
 * message on the first check that fails. Only after all four pass does it build the items through
 * InsertApiloOrderItem.GetByPozycja and fill the customer and delivery addresses from document
 * data and features. Fields marked JsonIgnore carry the local and e-commerce IDs alongside the
 * payload without being serialized.
 */
using Soneta.Business;
using static Soneta.Business.Db.BusinessModule;
using static Soneta.Core.CoreModule;
using static Soneta.CRM.CRMModule;
using Soneta.Handel;
using static Soneta.Handel.HandelModule;
using Soneta.Towary;
using static Soneta.Towary.TowaryModule;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;

/// <summary>
/// Klasa reprezentująca zamówienie przeznaczone do wysłania do Apilo.
/// </summary>
public class InsertApiloOrder : IInsertUpdate
{
    [Newtonsoft.Json.JsonIgnore]
    public int tellatro_id { get; set; }

    public string status { get; set; }

    public string originalCurrency { get; set; }

    public string paymentType { get; set; }

    public string carrierAccount { get; set; }

    public decimal originalAmountTotalWithTax { get; set; }

    public Soneta.Types.Date orderedAt { get; set; }

    public string platformId { get; set; }

    public InsertApiloOrderAddress addressCustomer { get; set; }

    public InsertApiloOrderAddress addressDelivery { get; set; }

    public InsertApiloOrderItem[] orderItems { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string ecommerce_id { get; set; }

    /// <summary>
    /// Used for both addressCustomer and addressDelivery; the parcel fields are filled only for the
    /// delivery address.
    /// </summary>
    public class InsertApiloOrderAddress
    {
        public string parcelName { get; set; }

        public string parcelIdExternal { get; set; }

        public string name { get; set; }

        public string streetName { get; set; }

        public string streetNumber { get; set; }

        public string city { get; set; }

        public string zipCode { get; set; }

        public string country { get; set; }
    }

    public class InsertApiloOrderItem : IInsertUpdate
    {
        [Newtonsoft.Json.JsonIgnore]
        public int tellatro_id { get; set; }

        public double quantity { get; set; }

        public string type { get; set; }

        public string originalName { get; set; }

        public string ean { get; set; }

        public string sku { get; set; }

        public double originalPriceWithTax { get; set; }

        public string tax { get; set; }

        public string productId { get; set; }

        public string unit { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string ecommerce_id { get; set; }

        /// <summary>
        /// Builds one order line from a position. tax is the rate's Procent times 100, rounded to
        /// two places, with any comma replaced by a dot so the string does not depend on culture; a
        /// Procent of 0.23 gives 23. type is "2" when the product's code is among the delivery
        /// service codes from TowaryTools.GetAllKodyUslugiDostawy, and "1" otherwise. quantity and
        /// unit both come from the same Ilosc value.
        /// </summary>
        public static IInsertUpdate GetByPozycja(PozycjaDokHandlowego pozycja, ConfigAccount configAccount)
        {
            return new InsertApiloOrderItem
            {
                tellatro_id = pozycja.ID,
                ecommerce_id = pozycja.Features.GetString(configAccount.PozycjeDokHanFeatureId),
                productId = pozycja.Towar.Features.GetString(configAccount.TowaryFeatureId),
                ean = pozycja.Towar.EAN,
                sku = pozycja.Towar.Features.GetString(configAccount.TowaryFeatureSku),
                originalPriceWithTax = pozycja.CenaBruttoPoRabacie.Value,
                tax = Math.Round((decimal)pozycja.DefinicjaStawki.Stawka.Procent * 100, 2).ToString().Replace(",", "."),
                quantity = pozycja.Ilosc.Value,
                unit = pozycja.Ilosc.Symbol,
                type = TowaryTools.GetAllKodyUslugiDostawy(configAccount).Contains(pozycja.Towar.Kod) ? "2" : "1",
                originalName = pozycja.Towar.Nazwa
            };
        }
    }

    public static IInsertUpdate GetByDokument(DokumentHandlowy dokument, ConfigAccount configAccount)
    {
        // The status ID is resolved before any other check, and an empty result stops the export
        // of this document.
        string orderStatusId = DokHandloweTools.GetAndUpdateDefaultOrderStatusId(configAccount, dokument);
        if (string.IsNullOrEmpty(orderStatusId))
        {
            throw new ExceptionWithoutStack($"Zamówienie '{dokument}' nie ma ustawionego statusu zamówienia. Pominięto.");
        }

        string ecommerceOrderId = dokument.Features.GetString(configAccount.DokHandloweFeatureId);
        // A non-empty order ID feature marks the document as already sent. Because of this check,
        // the ecommerce_id set below is always null or empty.
        if (!string.IsNullOrEmpty(ecommerceOrderId))
        {
            throw new ExceptionWithoutStack($"Zamówienie '{dokument}' zostało już wyeksportowane. Pominięto.");
        }

        string deliveryMethod = dokument.Features.GetString(configAccount.ZoFeatureDeliveryMethod);
        if (string.IsNullOrEmpty(deliveryMethod))
        {
            throw new ExceptionWithoutStack($"Zamówienie '{dokument}' nie ma ustawionego sposobu dostawy (pole '{nameof(carrierAccount)}', cecha '{configAccount.ZoFeatureDeliveryMethod}'). Pominięto.");
        }

        // The first configured source whose SymbolDokumentu equals the document definition's
        // symbol is used. A missing list, no match, or a match without Source all end in the
        // exception below. The chosen source's SourceId becomes platformId.
        ConfigOrderSource orderSource = configAccount.ConfigOrderSources?.Where(s => s.SymbolDokumentu == dokument.Definicja.Symbol).FirstOrDefault();
        if (orderSource?.Source == null)
        {
            throw new ExceptionWithoutStack($"Dla zamówienia '{dokument}' nie znaleziono żadnego własnego źródła, które jest wymagane (pole '{nameof(platformId)}', sekcja 'Własne źródła zamówień'). Pominięto.");
        }

        List<IInsertUpdate> orderItems = new();
        // Every position becomes an item. The list is typed as IInsertUpdate but holds only
        // InsertApiloOrderItem objects, and the Cast at the end relies on that.
        foreach (PozycjaDokHandlowego pozycja in dokument.Pozycje)
        {
            orderItems.Add(InsertApiloOrderItem.GetByPozycja(pozycja, configAccount));
        }

        // The customer address is the buyer's data (DaneKontrahenta). The delivery address defaults to
        // the recipient data; when a delivery location exists and the setting prefers it, its address
        // and name replace both, and the parcel point goes with the delivery address.
        Soneta.Core.Adres adres = dokument.DaneOdbiorcy?.Adres;
        string nazwa = dokument.DaneOdbiorcy?.Nazwa;
        // With the setting on, the delivery location wins only when it has an address. Otherwise
        // the recipient's address and name are kept, even though the setting prefers the location.
        if (configAccount.ZoExportIsFromLokalizacjaFirst)
        {
            if (dokument.OdbiorcaMiejsceDostawy?.Adres != null)
            {
                adres = dokument.OdbiorcaMiejsceDostawy.Adres;
                nazwa = dokument.OdbiorcaMiejsceDostawy.Nazwa;
            }
        }

        // paymentType turns an empty feature value into null. In addressCustomer, a missing
        // DaneKontrahenta makes every field null. If DaneOdbiorcy is missing and there is no
        // delivery location, the delivery address is all null except the parcel fields, which come
        // straight from document features.
        return new InsertApiloOrder
        {
            tellatro_id = dokument.ID,
            ecommerce_id = dokument.Features.GetString(configAccount.DokHandloweFeatureId),
            status = orderStatusId,
            originalCurrency = dokument.BruttoCy.Symbol,
            paymentType = string.IsNullOrEmpty(dokument.Features.GetString(configAccount.ZoFeaturePaymentMethod)) ? null : dokument.Features.GetString(configAccount.ZoFeaturePaymentMethod),
            originalAmountTotalWithTax = dokument.BruttoCy.Value,
            addressCustomer = new InsertApiloOrderAddress
            {
                city = dokument.DaneKontrahenta?.Adres.Poczta,
                country = dokument.DaneKontrahenta?.Adres.KodKraju,
                name = dokument.DaneKontrahenta?.Nazwa,
                streetName = dokument.DaneKontrahenta?.Adres.Ulica,
                streetNumber = dokument.DaneKontrahenta?.Adres.NrDomu,
                zipCode = dokument.DaneKontrahenta?.Adres.KodPocztowyS
            },
            addressDelivery = new InsertApiloOrderAddress
            {
                city = adres?.Poczta,
                country = adres?.KodKraju,
                name = nazwa,
                streetName = adres?.Ulica,
                streetNumber = adres?.NrDomu,
                zipCode = adres?.KodPocztowyS,
                parcelIdExternal = dokument.Features.GetString(configAccount.ZoFeatureDeliveryPointId),
                parcelName = dokument.Features.GetString(configAccount.ZoFeatureDeliveryPointInfo)
            },
            carrierAccount = dokument.Features.GetString(configAccount.ZoFeatureDeliveryMethod),
            orderedAt = dokument.Data,
            platformId = orderSource?.SourceId,
            orderItems = orderItems.Cast<InsertApiloOrderItem>().ToArray()
        };
    }
}
