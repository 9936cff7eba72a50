/*
 * Builds the Baselinker addOrder payload from a Soneta sales document (DokumentHandlowy) and its
 * account configuration. GetByDokument first splits document lines into products and
 * delivery-service cost. It then picks delivery and invoice data and resolves the order status,
 * stopping the whole document when no status is found. Next it writes the order source into
 * document features in a separate session for WooCommerce and SellRocket accounts, collects extra
 * fields and a phone number, and fills one instance. Newtonsoft serializes the result, leaving out
 * the JsonIgnore properties and, through the ShouldSerialize methods, empty extra fields.
 */
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Handel.Reports;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using telverio.EcommerceSync.UI.Models.Exceptions;
using telverio.EcommerceSync.UI.Models.Responses.Baselinker;
using telverio.EcommerceSync.UI.Models.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker
{
    // https://api.baselinker.com/?do=addOrder
    public class InsertBaselinkerOrder : IInsertUpdate
    {
        // must have - tellatro
        [JsonIgnore]
        public int tellatro_id { get; set; }

        // must have
        // get status based on Sync ZO Statuses
        public string order_status_id { get; set; }

        // must have
        // based on baselinker source
        public string custom_source_id { get; set; }

        // may have, Y-m-d
        [JsonIgnore]
        public Date date_add_dt { get; set; }

        // may have
        // date_add is sent as a UNIX timestamp
        public int date_add { get { return ToolsModel.ParseDateToUnixInt(date_add_dt); } }

        // may have
        public string currency { get; set; }

        // may have
        public string admin_comments { get; set; }

        // may have
        public string email { get; set; }

        // may have
        public string phone { get; set; }

        // may have
        public string delivery_method { get; set; }

        // may have
        public decimal? delivery_price { get; set; }

        // may have
        public string delivery_fullname { get; set; }

        // may have
        public string delivery_company { get; set; }

        // may have
        public string delivery_address { get; set; }

        // may have
        public string delivery_postcode { get; set; }

        // may have
        public string delivery_city { get; set; }

        // may have
        public string delivery_country_code { get; set; }

        // may have
        public string invoice_fullname { get; set; }

        // may have
        public string invoice_company { get; set; }

        // may have
        public string invoice_nip { get; set; }

        // may have
        public string invoice_address { get; set; }

        // may have
        public string invoice_postcode { get; set; }

        // may have
        public string invoice_city { get; set; }

        // may have
        public string invoice_country_code { get; set; }

        // may have
        public string payment_method { get; set; }

        // may have
        public bool payment_method_cod { get; set; }

        // may have
        public string extra_field_1 { get; set; }
        /// <summary>
        /// Newtonsoft's ShouldSerialize naming convention drops extra_field_1 from the JSON when it
        /// is null or empty, so an unset value is omitted rather than sent blank.
        /// </summary>
        public bool ShouldSerializeextra_field_1() { return !string.IsNullOrEmpty(this.extra_field_1); }

        // may have
        public string extra_field_2 { get; set; }
        /// <summary>
        /// Same convention as for extra_field_1: an empty extra_field_2 is left out of the request.
        /// </summary>
        public bool ShouldSerializeextra_field_2() { return !string.IsNullOrEmpty(this.extra_field_2); }

        // based on products
        public InsertBaselinkerOrderProduct[] products { get; set; }

        // may have custom_extra_fields
        // List of all extra fields you can get by api method getOrderExtraFields
        public Dictionary<string, string> custom_extra_fields { get; set; }

        // for update method to get the id
        [JsonIgnore]
        public string ecommerce_id { get; set; }

        /// <summary>
        /// Reads the document's lines, parties and features and maps them to one order, and throws
        /// ExceptionWithoutStack when no order status can be resolved.
        /// </summary>
        public static IInsertUpdate GetByDokument(DokumentHandlowy dokument, ConfigAccount configAccount)
        {
            // Sums the gross currency value of the delivery-service lines, for example lines of
            // 15.00 and 5.00 give delivery_price 20.00. With no such line, 0 is sent rather than
            // null.
            decimal transportCost = 0;
            // Typed as IInsertUpdate but cast back with Cast at the end, so every element must
            // really be an InsertBaselinkerOrderProduct.
            List<IInsertUpdate> productsToAdd = new List<IInsertUpdate>();

            // wypelnianie produktow - pozycji
            foreach (PozycjaDokHandlowego pozycja in dokument.Pozycje)
            {
                // Service codes come from the account configuration and are matched to the line's
                // Towar.Kod by exact string equality.
                List<string> codesToIgnoreAsProducts = TowaryTools.GetAllKodyUslugiDostawy(configAccount);
                if (codesToIgnoreAsProducts.Contains(pozycja.Towar.Kod))
                {
                    // Koszt usługi transportu nie będzie pokazany jako pozycja zamówienia,
                    // Baselinker dostaje info o koszcie transportu jako "delivery_price"
                    transportCost += pozycja.BruttoCy.Value;
                    // Delivery lines are skipped, so they never appear in products.
                    continue;
                }

                productsToAdd.Add(InsertBaselinkerOrderProduct.GetByPozycja(pozycja, configAccount, null));
            }

            // custom_source_id
            ConfigOrderSource configOrderSource = configAccount.ConfigOrderSources?.Where(s => s.SymbolDokumentu == dokument.Definicja.Symbol).FirstOrDefault();

            // delivery (from Kontrahent or Kontrahent's Lokalizacja - deliveryAdres, deliveryAdresName)
            var deliveryAdres = dokument.DaneOdbiorcy?.Adres;
            // Defaults to the recipient data, and both values stay null when the document has no
            // DaneOdbiorcy.
            var deliveryAdresName = dokument.DaneOdbiorcy?.Nazwa;
            // The delivery location wins only when the account prefers it and the location
            // actually has an address. Its Nazwa is then used even if that name is null.
            if (configAccount.ZoExportIsFromLokalizacjaFirst && dokument.OdbiorcaMiejsceDostawy?.Adres != null)
            {
                deliveryAdres = dokument.OdbiorcaMiejsceDostawy.Adres;
                deliveryAdresName = dokument.OdbiorcaMiejsceDostawy.Nazwa;
            }

            // Stays null without a delivery address, which makes delivery_address null in the
            // payload.
            string deliveryAddressString = null;
            if (deliveryAdres != null)
            {
                deliveryAddressString = ToolsModel.ParseUlicaNrToString(deliveryAdres.Ulica, deliveryAdres.NrDomu, deliveryAdres.NrLokalu);
            }

            // invoice (from Kontrahent)
            string invoiceAddress = ToolsModel.ParseUlicaNrToString(
                dokument.DaneKontrahenta?.Adres.Ulica,
                dokument.DaneKontrahenta?.Adres.NrDomu,
                dokument.DaneKontrahenta?.Adres.NrLokalu
                );

            // order_status_id
            string orderStatusId = DokHandloweTools.GetAndUpdateDefaultOrderStatusId(configAccount, dokument);
            // A null or empty status aborts this document; the message says the order has no order
            // status set and was skipped.
            if (string.IsNullOrEmpty(orderStatusId))
            {
                throw new ExceptionWithoutStack($"Zamówienie '{dokument}' nie ma ustawionego statusu zamówienia. Pominięto.");
            }

            // CUSTOM SOURCE
            if (configOrderSource?.Source != null && (configAccount.Type == EcommerceType.WooCommerce || configAccount.Type == EcommerceType.SellRocket))
            {
                // Feature
                using (Session session = dokument.Session.Login.CreateSession(false, false, "EcommerceSync"))
                {
                    // SAVE feature
                    HandelModule module = HandelModule.GetInstance(session);
                    // The passed document belongs to another session, so it is reloaded by ID here
                    // and edited only through this session's copy.
                    DokumentHandlowy dokHandloweFromThisSession = module.DokHandlowe[dokument.ID];

                    // Logout(true) opens an editable transaction; Commit must come before
                    // session.Save for the feature changes to be stored.
                    using (ITransaction t = session.Logout(true))
                    {
                        // Stores the source's full_id and type in the two features named in the
                        // account configuration.
                        dokHandloweFromThisSession.Features[configAccount.ZoFeatureBaselinkerSrcId] = configOrderSource.Source.full_id;
                        dokHandloweFromThisSession.Features[configAccount.ZoFeatureBaselinkerSrcName] = configOrderSource.Source.type;
                        t.Commit();
                    }

                    session.Save();
                }
            }

            // custom extra fields
            Dictionary<string, string> customFields = new Dictionary<string, string>();
            // Both start empty, so ShouldSerialize leaves them out unless a config for id "1" or
            // "2" supplies a non-empty value.
            string customNotes1 = string.Empty;
            string customNotes2 = string.Empty;
            // first we go through the feature configs
            if (configAccount.ConfigExtraFieldFeatureSyncsZo != null && configAccount.ConfigExtraFieldFeatureSyncsZo.Count > 0)
            {
                // Only configs that name an export feature take part; the others are ignored.
                foreach (ConfigExtraFieldFeatureSyncZo config in configAccount.ConfigExtraFieldFeatureSyncsZo.Where(ef => !string.IsNullOrEmpty(ef.FeatureExport)))
                {
                    // Ids listed in UpdateBaselinkerOrderExtraFields.NativeIds go to the fixed
                    // extra_field slots, and all others go to custom_extra_fields.
                    if (UpdateBaselinkerOrderExtraFields.NativeIds.Contains(config.ExtraFieldId))
                    {
                        // Only ids "1" and "2" fill a slot, and a later config with the same id
                        // overwrites an earlier one. A native id other than these changes neither
                        // slot.
                        customNotes1 = config.ExtraFieldId == "1" ?
                            dokument.Features.GetString(config.FeatureExport) : customNotes1;
                        customNotes2 = config.ExtraFieldId == "2" ?
                            dokument.Features.GetString(config.FeatureExport) : customNotes2;
                    }
                    else
                    {
                        // Dictionary.Add throws ArgumentException if two configs share the same
                        // non-native ExtraFieldId.
                        customFields.Add(config.ExtraFieldId, dokument.Features.GetString(config.FeatureExport));
                    }
                }
            }
            // admin comments: description, or the configured feature if set
            MemoText adminComments = dokument.Opis;
            // When an admin-comments feature is configured, its value replaces the document
            // description even if that value is empty.
            if (!string.IsNullOrEmpty(configAccount.ZoFeatureExportAdminComments))
            {
                adminComments = (MemoText)dokument.Features.GetString(configAccount.ZoFeatureExportAdminComments);
            }
            // later we go for the phone number in this order: feature -> Kontrahent Telefon -> Dostawa Telefon -> Odbiorca Telefon
            string phone = string.Empty;
            // A configured phone feature is used as is, even when empty, and the fallback chain
            // below is not tried.
            if (!string.IsNullOrEmpty(configAccount.ZoFeatureExportPhone))
            {
                phone = dokument.Features.GetString(configAccount.ZoFeatureExportPhone);
            }
            else
            {
                // Each step keeps the current value unless it is null or empty. For example, an
                // empty Kontrahent phone and a delivery location phone of "123" give "123".
                phone = dokument.DaneKontrahenta?.Adres.Telefon;
                phone = string.IsNullOrEmpty(phone) ? dokument.OdbiorcaMiejsceDostawy?.Adres.Telefon : phone;
                phone = string.IsNullOrEmpty(phone) ? dokument.DaneOdbiorcy?.Adres.Telefon : phone;
            }

            // tellatro_id and ecommerce_id are JsonIgnore and only carried for sync. date_add is
            // computed from date_add_dt, and invoice_nip falls back to EuVAT when NIP is empty.
            return new InsertBaselinkerOrder
            {
                // for baselinker sync:
                tellatro_id = dokument.ID,
                ecommerce_id = dokument.Features.GetString(configAccount.DokHandloweFeatureId),

                // other
                order_status_id = orderStatusId,
                custom_source_id = configOrderSource?.SourceId,
                date_add_dt = dokument.Data,
                currency = dokument.BruttoCy.Symbol,
                admin_comments = (string)adminComments,
                email = DokHandloweTools.GetDokumentEmail(dokument, configAccount),
                phone = phone,
                delivery_method = dokument.Features.GetString(configAccount.ZoFeatureDeliveryMethod),
                delivery_price = transportCost,
                delivery_fullname = null, // NOT USED [specify fullname OR companyname OR both]
                delivery_company = deliveryAdresName,
                delivery_address = deliveryAddressString,
                delivery_postcode = deliveryAdres?.KodPocztowyS,
                delivery_city = deliveryAdres?.Poczta,
                delivery_country_code = deliveryAdres?.KodKraju,
                invoice_fullname = null, // NOT USED [specify fullname OR companyname OR both]
                invoice_company = dokument.DaneKontrahenta?.Nazwa,
                invoice_nip = string.IsNullOrEmpty(dokument.DaneKontrahenta?.NIP) ? dokument.DaneKontrahenta?.EuVAT : dokument.DaneKontrahenta?.NIP,
                invoice_address = invoiceAddress,
                invoice_postcode = dokument.DaneKontrahenta?.Adres.KodPocztowyS,
                invoice_city = dokument.DaneKontrahenta?.Adres.Poczta,
                invoice_country_code = dokument.DaneKontrahenta?.Adres.KodKraju,
                payment_method = dokument.Features.GetString(configAccount.ZoFeaturePaymentMethod),
                payment_method_cod = dokument.Features.GetBool(configAccount.ZoFeaturePaymentIsCod),
                products = productsToAdd.Cast<InsertBaselinkerOrderProduct>().ToArray(),
                custom_extra_fields = customFields,
                extra_field_1 = customNotes1,
                extra_field_2 = customNotes2,
            };
        }
    }
}
