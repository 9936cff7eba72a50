/*
 * Builds the list of configured accounts from an XML document fetched through the session,
 * producing one ConfigAccount per Account element it finds. Each element's child values are read
 * as text and then turned into flags, integers, enums, dates or typed sub-lists, with a fallback
 * wherever the text is null or empty. Nested lists of statuses, templates, extra fields and
 * payment methods come from their own readers, which receive the same session and Account node.
 * Once every account exists, a second pass points those child objects back at the account that
 * owns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Soneta.Business;
using Soneta.Business.App;
using Soneta.Business.UI;
using Soneta.Handel;
using Soneta.Types;


using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using telverio.EcommerceSync.UI.Models.Responses.Allegro;
using telverio.EcommerceSync.UI.Models.Responses.Ebay;

using telverio.EcommerceSync.UI.Models.Tellatro.Config;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public partial class ConfigAccount : Soneta.Business.ISessionable, Soneta.Business.UI.ICommittable
    {
        /// <summary>
        /// Builds a new list on every call, and nothing here caches it, so changing a returned
        /// account does not affect the next read. The list is empty, never null, when the parsed
        /// document is null or has no Account element. An exception while reading any one account
        /// stops the method without a return value, so no partial list reaches the caller. Examples
        /// are int.Parse rejecting a number and a Cast meeting an element of another type. Because
        /// result is a local, half-built accounts are discarded with it.
        /// </summary>
        public static List<ConfigAccount> GetFromXmlFile(Session session)
        {
            // The XML text is fetched through the session and parsed on every call. The parsed
            // document lives only in this local and serves solely to find Account elements. Each
            // of those elements is then handed to XmlTools and to the sub-list readers. The null
            // test that follows is the only guard on the parse result.
            XmlDocument userNodes = XmlTools.Parse(XmlTools.GetConfigAccountsXmlFromTellatro(session));
            // The list is created before the null test, so a null document still gives the caller
            // an empty list rather than null. Every later step only appends to this list or walks
            // over it. Nothing removes or reorders entries.
            List<ConfigAccount> result = new List<ConfigAccount>();
            // A null document skips both the reading loop and the back-link pass, so the method
            // returns the empty list created above. It does this without touching the session
            // again.
            if (userNodes != null)
            {
                // The XPath //Account matches Account elements at any depth, in document order, so
                // an Account nested inside another would also be read as a separate account. The
                // result keeps that order. Two elements with the same Name produce two separate
                // entries, because nothing here merges them or checks for duplicates.
                XmlNodeList nodeList = userNodes.SelectNodes("//Account");
                // Each Account is read on its own, and all of its locals are declared again on
                // every pass. A value set in one account is therefore never inherited by the next.
                // Reading the first account fully, including its sub-lists, ends with a result.Add
                // before the second account starts.
                foreach (XmlNode node in nodeList)
                {
                    if (node.InnerXml != null)
                    {
                        // Name is stored exactly as read, with no check for empty text and no
                        // check for uniqueness among accounts. Later lookups by name, if any,
                        // would see every duplicate.
                        string name = XmlTools.GetNodeText(node, "Name");
                        string typeText = XmlTools.GetNodeText(node, "Type");
                        // The Baselinker preset applies only when the Type text is null or empty.
                        // The type chosen here feeds later steps in this same pass: the
                        // BaselinkerIsProductNewApi fallback and the two serie-symbol readers.
                        // That is why it is settled first.
                        EcommerceType type = EcommerceType.Baselinker;
                        if (!String.IsNullOrEmpty(typeText))
                        {
                            // Enum.TryParse without an ignoreCase argument compares names
                            // case-sensitively. It also accepts numeric text, including numbers
                            // that match no named member. When parsing fails, it writes
                            // default(EcommerceType) into type and replaces the preset. That zero
                            // value equals Baselinker only if Baselinker is the zero member, so
                            // only empty text is sure to give the preset. Every enum below uses
                            // this same pattern: a preset followed by a guarded TryParse.
                            Enum.TryParse<EcommerceType>(typeText, out type);
                        }
                        // Flags like this one stay raw text until the initializer. There, only
                        // text exactly equal to "1" becomes true; null, empty, "0", "true" and
                        // "yes" all give false. A flag with no fallback below therefore starts
                        // off. The few flags given a "1" fallback start on unless the element
                        // holds some other non-empty text.
                        string isActive = XmlTools.GetNodeText(node, "IsActive");
                        string isSimpleMode = XmlTools.GetNodeText(node, "IsSimpleMode");
                        string defaultFeaturesPrefix = XmlTools.GetNodeText(node, "DefaultFeaturesPrefix");
                        string defaultFeaturesSuffix = XmlTools.GetNodeText(node, "DefaultFeaturesSuffix");
                        string isSandbox = XmlTools.GetNodeText(node, "IsSandbox");
                        // Sandbox is on by default: null or empty text is replaced by "1" before
                        // the comparison. Traced: empty becomes "1", so IsSandbox is true. "0"
                        // stays "0", so it is false. "true" stays "true", so it is also false,
                        // because the later test accepts only "1".
                        string _isSandbox = String.IsNullOrEmpty(isSandbox) ? "1" : isSandbox;
                        // Endpoint strings pass through with no trimming, no validation and no
                        // default, so an empty ApiEntryPoint or ApiAuthEntryPoint stays empty on
                        // the account.
                        string apiEntryPoint = XmlTools.GetNodeText(node, "ApiEntryPoint");
                        string apiAuthEntryPoint = XmlTools.GetNodeText(node, "ApiAuthEntryPoint");
                        // ApiAdminDirectory is read raw here, and its fallback is applied in the
                        // initializer. There, null or empty text becomes "admin" and any other
                        // value is kept unchanged. It is the only string property whose fallback
                        // sits in the initializer rather than in a local.
                        string apiAdminDirectory = XmlTools.GetNodeText(node, "ApiAdminDirectory");
                        // The token, client id, client secret, RuName and sign-in URL are plain
                        // strings copied onto the account with no fallback. The OAuth token
                        // responses for the same account come later, from separate readers that
                        // take this node.
                        string apiToken = XmlTools.GetNodeText(node, "ApiToken");
                        string apiClientId = XmlTools.GetNodeText(node, "ApiClientId");
                        string apiClientSecret = XmlTools.GetNodeText(node, "ApiClientSecret");
                        string apiRuName = XmlTools.GetNodeText(node, "ApiRuName");
                        string apiSignInUrl = XmlTools.GetNodeText(node, "ApiSignInUrl");
                        string baselinkerIsProductNewApi = XmlTools.GetNodeText(node, "BaselinkerIsProductNewApi");
                        // The fallback depends on the type parsed above. For
                        // EcommerceType.Baselinker, null or empty text becomes "1", so
                        // BaselinkerIsProductNewApi is true. For any other type, empty text stays
                        // empty and the flag ends false. Explicit text behaves the same for all
                        // types, so "0" turns the flag off even for Baselinker.
                        string _baselinkerIsProductNewApi = (String.IsNullOrEmpty(baselinkerIsProductNewApi) && type == EcommerceType.Baselinker) ? "1" : baselinkerIsProductNewApi;
                        // Inventory and storage ids are kept as strings, not numbers, so any text,
                        // including non-numeric text, is accepted here without error.
                        string productsInventoryId = XmlTools.GetNodeText(node, "ProductsInventoryId");
                        string productsStorageId = XmlTools.GetNodeText(node, "ProductsStorageId");
                        string strApiLimit = XmlTools.GetNodeText(node, "ApiLimit");
                        // ApiLimit falls back to 100 for null or empty text; otherwise int.Parse
                        // converts it using the current culture. Whitespace-only or non-numeric
                        // text throws FormatException, and a value beyond Int32 throws
                        // OverflowException. Neither is caught here, so one bad ApiLimit stops the
                        // whole load. Zero and negative numbers are accepted, since there is no
                        // range check. Every integer below except the print-copies count uses this
                        // same guard and int.Parse.
                        int apiLimit = int.Parse(String.IsNullOrEmpty(strApiLimit) ? "100" : strApiLimit);
                        string apiLimitExceededHandlerText = XmlTools.GetNodeText(node, "ApiLimitExceededHandler");
                        // Przerwij is stored when the text is null or empty. Under the TryParse
                        // rule above, unparseable text gives the enum's zero member instead.
                        ApiLimitExceededHandler apiLimitExceededHandler = ApiLimitExceededHandler.Przerwij;
                        if (!String.IsNullOrEmpty(apiLimitExceededHandlerText))
                        {
                            Enum.TryParse<ApiLimitExceededHandler>(apiLimitExceededHandlerText, out apiLimitExceededHandler);
                        }
                        string strDelaySeconds = XmlTools.GetNodeText(node, "ApiLimitExceededDelaySeconds");
                        // Falls back to 630 when empty. Any explicit number, including 0 or a
                        // negative, is used as given. For example, "60" gives 60 and empty text
                        // gives 630.
                        int apiLimitExceededDelaySeconds = int.Parse(String.IsNullOrEmpty(strDelaySeconds) ? "630" : strDelaySeconds);
                        string strApiEveryRequestDelayMilliseconds = XmlTools.GetNodeText(node, "ApiEveryRequestDelayMilliseconds");
                        // Falls back to 0, unlike the limit-exceeded delay above, which falls back
                        // to 630. Both go through int.Parse and throw on non-numeric text.
                        int apiEveryRequestDelayMilliseconds = int.Parse(String.IsNullOrEmpty(strApiEveryRequestDelayMilliseconds) ? "0" : strApiEveryRequestDelayMilliseconds);
                        // LanguageLocaleId and MagentoAttributeSetId are plain strings with no
                        // fallback and no format check.
                        string languageLocaleId = XmlTools.GetNodeText(node, "LanguageLocaleId");
                        string magentoAttributeSetId = XmlTools.GetNodeText(node, "MagentoAttributeSetId");
                        // IsPresta8 follows the general flag rule: it is off unless the text is
                        // exactly "1".
                        string isPresta8 = XmlTools.GetNodeText(node, "IsPresta8");
                        // The code prefix and suffix are stored as read with no fallback, so empty
                        // text stays empty on the account.
                        string towarKodPrefiks = XmlTools.GetNodeText(node, "TowarKodPrefiks");
                        string towarKodSufiks = XmlTools.GetNodeText(node, "TowarKodSufiks");
                        // IsGlobalFeatures is an ordinary flag that starts off. The three
                        // Global...OdDaty values after it are read regardless of its value.
                        string isGlobalFeatures = XmlTools.GetNodeText(node, "IsGlobalFeatures");
                        // These three date-like settings stay raw strings on the account.
                        // FvPobierzOdDaty and ZoPobierzOdDaty further down are different: they go
                        // through GetNodeDate and become Date values with fallbacks. No date
                        // parsing or validation happens for these three here.
                        string globalFvFeaturePobierzOdDaty = XmlTools.GetNodeText(node, "GlobalFvFeaturePobierzOdDaty");
                        string globalZoFeaturePobierzOdDaty = XmlTools.GetNodeText(node, "GlobalZoFeaturePobierzOdDaty");
                        string globalKontrahenciFeatureExportOdDaty = XmlTools.GetNodeText(node, "GlobalKontrahenciFeatureExportOdDaty");
                        // From here on, the quoted element names define the stored format, and
                        // they do not always match the local names. For example, the element
                        // TowaryCzySyncExport lands in towaryCzyExport and then in the
                        // TowaryCzySyncExport property. Renaming a quoted string would stop
                        // existing XML from supplying that value; renaming a local changes nothing
                        // in the file.
                        string towaryCzyExport = XmlTools.GetNodeText(node, "TowaryCzySyncExport");
                        string towaryCzyExportCena = XmlTools.GetNodeText(node, "TowaryCzySyncExportCena");
                        string towaryCzyExportStVat = XmlTools.GetNodeText(node, "TowaryCzySyncExportStVat");
                        string towaryCzyExportZdjecia = XmlTools.GetNodeText(node, "TowaryCzySyncExportZdjecia");
                        string towaryCzyExportDescription = XmlTools.GetNodeText(node, "TowaryCzySyncExportDescription");
                        string towaryCzyExportIlosc = XmlTools.GetNodeText(node, "TowaryCzySyncExportIlosc");
                        string towaryCzyExportLokalizacja = XmlTools.GetNodeText(node, "TowaryCzySyncExportLokalizacja");
                        // Export of Lokalizacja is on by default: null or empty text becomes "1".
                        // Of the export flags in this block, only this one and
                        // TowaryCzySyncExportZaznaczone get that fallback; the others start off.
                        string _towaryCzyExportLokalizacja = String.IsNullOrEmpty(towaryCzyExportLokalizacja) ? "1" : towaryCzyExportLokalizacja;
                        string towaryCzyExportWeight = XmlTools.GetNodeText(node, "TowaryCzySyncExportWeight");
                        string towaryCzyExportDimensions = XmlTools.GetNodeText(node, "TowaryCzySyncExportDimensions");
                        string towaryCzyExportCategory = XmlTools.GetNodeText(node, "TowaryCzySyncExportCategory");
                        string towaryCzyExportProducer = XmlTools.GetNodeText(node, "TowaryCzySyncExportProducer");
                        string towaryCzyExportExtraFields = XmlTools.GetNodeText(node, "TowaryCzySyncExportExtraFields");
                        string towaryCzyExportEan = XmlTools.GetNodeText(node, "TowaryCzySyncExportEan");
                        string towaryCzyExportNazwa = XmlTools.GetNodeText(node, "TowaryCzySyncExportNazwa");
                        string towaryCzyExportSku = XmlTools.GetNodeText(node, "TowaryCzySyncExportSku");
                        string towaryCzyExportZaznaczone = XmlTools.GetNodeText(node, "TowaryCzySyncExportZaznaczone");
                        // This has the same on-by-default fallback as Lokalizacja. An account
                        // whose Zaznaczone text is null or empty ends with the flag true, while
                        // TowaryCzySyncExportZmienione, read next, ends false in the same
                        // situation.
                        string _towaryCzyExportZaznaczone = String.IsNullOrEmpty(towaryCzyExportZaznaczone) ? "1" : towaryCzyExportZaznaczone;
                        string towaryCzyExportZmienione = XmlTools.GetNodeText(node, "TowaryCzySyncExportZmienione");
                        // The symbols list is kept as one raw string, and nothing here splits or
                        // checks it.
                        string towarySyncExportZmienioneSymbole = XmlTools.GetNodeText(node, "TowarySyncExportZmienioneSymbole");
                        string towarySyncExportZmienioneDniWstecz = XmlTools.GetNodeText(node, "TowarySyncExportZmienioneDniWstecz");
                        // Falls back to 0 days. A negative number passes int.Parse and is stored
                        // as it is.
                        int towarySyncExportZmienioneDniWsteczValue = int.Parse(String.IsNullOrEmpty(towarySyncExportZmienioneDniWstecz) ? "0" : towarySyncExportZmienioneDniWstecz);
                        // Kept as a raw string and not parsed into a Guid, so malformed text
                        // raises no error at load time.
                        string towarySyncExportGuidNadrzednego = XmlTools.GetNodeText(node, "TowarySyncExportGuidNadrzednego");
                        string towarySyncExportUslugiJakoZestawy = XmlTools.GetNodeText(node, "TowarySyncExportUslugiJakoZestawy");
                        // The export feature list and the EAN metadata key are single strings with
                        // no fallback and no splitting.
                        string towaryExportFeatures = XmlTools.GetNodeText(node, "TowaryExportFeatures");
                        string towaryEanMetaDataKey = XmlTools.GetNodeText(node, "TowaryEanMetaDataKey");
                        // The import flags mirror the export flags element for element, each with
                        // its own TowaryCzySyncImport... element. Enabling an export flag
                        // therefore never enables the matching import flag.
                        string towaryCzyImport = XmlTools.GetNodeText(node, "TowaryCzySyncImport");
                        string towaryCzyImportCena = XmlTools.GetNodeText(node, "TowaryCzySyncImportCena");
                        string towaryCzyImportStVat = XmlTools.GetNodeText(node, "TowaryCzySyncImportStVat");
                        string towaryCzyImportZdjecia = XmlTools.GetNodeText(node, "TowaryCzySyncImportZdjecia");
                        string towaryCzyImportDescription = XmlTools.GetNodeText(node, "TowaryCzySyncImportDescription");
                        string towaryCzyImportIlosc = XmlTools.GetNodeText(node, "TowaryCzySyncImportIlosc");
                        string towaryCzyImportLokalizacja = XmlTools.GetNodeText(node, "TowaryCzySyncImportLokalizacja");
                        // Import of Lokalizacja is on by default, like its export counterpart:
                        // null or empty text becomes "1".
                        string _towaryCzyImportLokalizacja = String.IsNullOrEmpty(towaryCzyImportLokalizacja) ? "1" : towaryCzyImportLokalizacja;
                        string towaryCzyImportWeight = XmlTools.GetNodeText(node, "TowaryCzySyncImportWeight");
                        string towaryCzyImportDimensions = XmlTools.GetNodeText(node, "TowaryCzySyncImportDimensions");
                        string towaryCzyImportCategory = XmlTools.GetNodeText(node, "TowaryCzySyncImportCategory");
                        string towaryCzyImportProducer = XmlTools.GetNodeText(node, "TowaryCzySyncImportProducer");
                        string towaryCzyImportExtraFields = XmlTools.GetNodeText(node, "TowaryCzySyncImportExtraFields");
                        string towaryCzyImportEan = XmlTools.GetNodeText(node, "TowaryCzySyncImportEan");
                        string towaryCzyImportNazwa = XmlTools.GetNodeText(node, "TowaryCzySyncImportNazwa");
                        // This element is named TowaryCzyScalNazweWariantu, without the
                        // Sync/Import infix of its neighbours. Its property keeps that same name;
                        // only the local mentions Import.
                        string towaryCzyImportScalNazweWariantu = XmlTools.GetNodeText(node, "TowaryCzyScalNazweWariantu");
                        string towaryCzyImportSku = XmlTools.GetNodeText(node, "TowaryCzySyncImportSku");
                        string towaryImportSyncWarKon = XmlTools.GetNodeText(node, "TowaryCzySyncImportWarKon");
                        // The element is TowaryCzySyncImportWarKon, while the local reads
                        // towaryImportSyncWarKon. Null or empty text becomes "1", so
                        // TowaryCzySyncImportWarKon is true unless the XML holds other text.
                        string _towaryImportSyncWarKon = String.IsNullOrEmpty(towaryImportSyncWarKon) ? "1" : towaryImportSyncWarKon;
                        // The Przeliczniki import flag has no fallback and starts off.
                        string towaryImportPrzeliczniki = XmlTools.GetNodeText(node, "TowaryCzySyncImportPrzeliczniki");
                        string towaryImportSposobParowaniaText = XmlTools.GetNodeText(node, "TowaryImportSposobParowania");
                        // ID is the preset pairing method for imported products. This value is
                        // independent of DokHandloweSposobParowaniaTowarow further down, which has
                        // its own element and its own ID preset.
                        SposobParowaniaTowarow towaryImportSposobParowania = SposobParowaniaTowarow.ID;
                        if (!String.IsNullOrEmpty(towaryImportSposobParowaniaText))
                        {
                            // A recognised name or number replaces ID; unrecognised text gives the
                            // enum's zero member, because TryParse resets its out argument.
                            Enum.TryParse<SposobParowaniaTowarow>(towaryImportSposobParowaniaText, out towaryImportSposobParowania);
                        }
                        // The element TowaryCzySyncAllegroOffers is read into a local named as an
                        // import flag. It is stored in the property TowaryCzySyncAllegroOffers,
                        // follows the general rule and starts off.
                        string towaryCzyImportAllegroOffers = XmlTools.GetNodeText(node, "TowaryCzySyncAllegroOffers");
                        // From here to TowaryFeatureAvailableDate, every value is a feature name
                        // kept as a plain string with no fallback, so empty text leaves the
                        // property empty.
                        string towaryFeatureAllegroOffersIds = XmlTools.GetNodeText(node, "TowaryFeatureAllegroOffersIds");
                        string towaryFeatureAllegroResponsibleProducerId = XmlTools.GetNodeText(node, "TowaryFeatureAllegroResponsibleProducerId");
                        string towaryFeatureAllegroResponsiblePersonId = XmlTools.GetNodeText(node, "TowaryFeatureAllegroResponsiblePersonId");
                        string towaryFeatureAllegroSafetyInformationType = XmlTools.GetNodeText(node, "TowaryFeatureAllegroSafetyInformationType");
                        string towaryFeatureAllegroSafetyInformationDescription = XmlTools.GetNodeText(node, "TowaryFeatureAllegroSafetyInformationDescription");
                        string towaryFeatureAllegroShippingRateId = XmlTools.GetNodeText(node, "TowaryFeatureAllegroShippingRateId");
                        string towaryFeatureAllegroImpliedWarrantyId = XmlTools.GetNodeText(node, "TowaryFeatureAllegroImpliedWarrantyId");
                        string towaryFeatureAllegroReturnPolicyId = XmlTools.GetNodeText(node, "TowaryFeatureAllegroReturnPolicyId");
                        string towaryFeatureAdditionalDeliveryTimes = XmlTools.GetNodeText(node, "TowaryFeatureAdditionalDeliveryTimes");
                        string towaryFeatureDeliveryInStock = XmlTools.GetNodeText(node, "TowaryFeatureDeliveryInStock");
                        string towaryFeatureDeliveryOutStock = XmlTools.GetNodeText(node, "TowaryFeatureDeliveryOutStock");
                        string towaryFeatureOutOfStock = XmlTools.GetNodeText(node, "TowaryFeatureOutOfStock");
                        string towaryFeatureAvailableNow = XmlTools.GetNodeText(node, "TowaryFeatureAvailableNow");
                        string towaryFeatureAvailableLater = XmlTools.GetNodeText(node, "TowaryFeatureAvailableLater");
                        string towaryFeatureAvailableDate = XmlTools.GetNodeText(node, "TowaryFeatureAvailableDate");
                        // The sale and purchase price definitions are separate elements kept as
                        // strings. Their price kinds below are parsed separately too, so each pair
                        // can differ.
                        string towaryDefinicjaCeny = XmlTools.GetNodeText(node, "TowaryDefinicjaCeny");
                        string towaryDefinicjaCenyZakupu = XmlTools.GetNodeText(node, "TowaryDefinicjaCenyZakupu");
                        string towaryRodzajCenyText = XmlTools.GetNodeText(node, "TowaryRodzajCeny");
                        // Brutto is stored when the text is null or empty. For example, if
                        // TowaryRodzajCeny is empty and TowaryRodzajCenyZakupu holds a name that
                        // is not in the enum, the first becomes Brutto and the second becomes the
                        // enum's zero member.
                        TowaryRodzajCeny towaryRodzajCeny = TowaryRodzajCeny.Brutto;
                        if (!String.IsNullOrEmpty(towaryRodzajCenyText))
                        {
                            Enum.TryParse<TowaryRodzajCeny>(towaryRodzajCenyText, out towaryRodzajCeny);
                        }
                        string towaryRodzajCenyZakupuText = XmlTools.GetNodeText(node, "TowaryRodzajCenyZakupu");
                        // The purchase price kind is parsed independently with its own Brutto
                        // preset. Setting only TowaryRodzajCeny therefore leaves the purchase kind
                        // at Brutto.
                        TowaryRodzajCeny towaryRodzajCenyZakupu = TowaryRodzajCeny.Brutto;
                        if (!String.IsNullOrEmpty(towaryRodzajCenyZakupuText))
                        {
                            Enum.TryParse<TowaryRodzajCeny>(towaryRodzajCenyZakupuText, out towaryRodzajCenyZakupu);
                        }
                        string towaryCzyExportDefaultPriceGroup = XmlTools.GetNodeText(node, "TowaryCzyExportDefaultPriceGroup");
                        // Default price group export is on by default: null or empty text becomes
                        // "1".
                        string _towaryCzyExportDefaultPriceGroup = String.IsNullOrEmpty(towaryCzyExportDefaultPriceGroup) ? "1" : towaryCzyExportDefaultPriceGroup;
                        string towaryPhotosModeText = XmlTools.GetNodeText(node, "TowaryPhotosMode");
                        // Url is the preset photo mode. The Base64 sub-mode below has its own
                        // preset, Attachments, and is read whatever photo mode is chosen.
                        TowaryPhotosMode towaryPhotosMode = TowaryPhotosMode.Url;
                        if (!String.IsNullOrEmpty(towaryPhotosModeText))
                        {
                            Enum.TryParse<TowaryPhotosMode>(towaryPhotosModeText, out towaryPhotosMode);
                        }
                        string towaryPhotosBase64ModeText = XmlTools.GetNodeText(node, "TowaryPhotosBase64Mode");
                        TowaryPhotosBase64Mode towaryPhotosBase64Mode = TowaryPhotosBase64Mode.Attachments;
                        if (!String.IsNullOrEmpty(towaryPhotosBase64ModeText))
                        {
                            Enum.TryParse<TowaryPhotosBase64Mode>(towaryPhotosBase64ModeText, out towaryPhotosBase64Mode);
                        }
                        // The base prefix name stays raw text. The subtype after it has no named
                        // preset.
                        string towaryPhotosBasePrefixName = XmlTools.GetNodeText(node, "TowaryPhotosBasePrefixName");
                        string towaryPhotosBaseSubTypeText = XmlTools.GetNodeText(node, "TowaryPhotosBaseSubType");
                        // default(SubTypeType) is the enum's zero member, so empty text and
                        // unparseable text end up with the same value here.
                        Soneta.Business.Db.SubTypeType towaryPhotosBaseSubType = default(Soneta.Business.Db.SubTypeType);
                        if (!String.IsNullOrEmpty(towaryPhotosBaseSubTypeText))
                        {
                            Enum.TryParse<Soneta.Business.Db.SubTypeType>(towaryPhotosBaseSubTypeText, out towaryPhotosBaseSubType);
                        }
                        // Feature names for photos, description, activity, id, SKU and quantities
                        // are plain strings without fallback.
                        string towaryPhotosFeatureId = XmlTools.GetNodeText(node, "TowaryPhotosFeatureId");
                        string towaryFeatureDescription = XmlTools.GetNodeText(node, "TowaryFeatureDescription");
                        string towaryFeatureIsActive = XmlTools.GetNodeText(node, "TowaryFeatureIsActive");
                        string towaryFeatureSynchrWarDost = XmlTools.GetNodeText(node, "TowaryFeatureSynchrWarDost");
                        string towaryFeatureId = XmlTools.GetNodeText(node, "TowaryFeatureId");
                        string towaryFeatureSku = XmlTools.GetNodeText(node, "TowaryFeatureSku");
                        string towaryFeaturePhotosUrls = XmlTools.GetNodeText(node, "TowaryFeaturePhotosUrls");
                        string towaryFeatureIloscDostepna = XmlTools.GetNodeText(node, "TowaryFeatureIloscDostepna");
                        string towaryFeatureIloscExport = XmlTools.GetNodeText(node, "TowaryFeatureIloscExport");
                        string towaryMasowyEksportPaczkaText = XmlTools.GetNodeText(node, "TowaryMasowyEksportPaczka");
                        // The bulk export batch size falls back to 1000 when empty. Any explicit
                        // integer, including 0 or a negative, is stored unchanged, because there
                        // is no range check.
                        int towaryMasowyEksportPaczka = int.Parse(String.IsNullOrEmpty(towaryMasowyEksportPaczkaText) ? "1000" : towaryMasowyEksportPaczkaText);
                        string towaryCzyExportDefaultWarehouseText = XmlTools.GetNodeText(node, "TowaryCzyExportDefaultWarehouse");
                        // Default warehouse export is on by default.
                        // TowaryCzyExportWszystkieMagazyny on the next line has no fallback and
                        // starts off. The two are stored independently, so the XML can set both to
                        // "1" and nothing here reconciles them.
                        string towaryCzyExportDefaultWarehouse = String.IsNullOrEmpty(towaryCzyExportDefaultWarehouseText) ? "1" : towaryCzyExportDefaultWarehouseText;
                        string towaryCzyExportWszystkieMagazyny = XmlTools.GetNodeText(node, "TowaryCzyExportWszystkieMagazyny");
                        // The import quantity, reservation and WarKon feature names are raw
                        // strings, independent of the boolean import flags above.
                        string towaryFeatureIloscImport = XmlTools.GetNodeText(node, "TowaryFeatureIloscImport");
                        string towaryFeatureRezerwacjaImport = XmlTools.GetNodeText(node, "TowaryFeatureRezerwacjaImport");
                        string towaryFeatureSynchrWarKon = XmlTools.GetNodeText(node, "TowaryFeatureSynchrWarKon");
                        string towaryFeatureWeight = XmlTools.GetNodeText(node, "TowaryFeatureWeight");
                        string towaryFeatureHeight = XmlTools.GetNodeText(node, "TowaryFeatureHeight");
                        string towaryFeatureWidth = XmlTools.GetNodeText(node, "TowaryFeatureWidth");
                        string towaryFeatureLength = XmlTools.GetNodeText(node, "TowaryFeatureLength");
                        string towaryFeatureCategory = XmlTools.GetNodeText(node, "TowaryFeatureCategory");
                        string towaryFeatureProducer = XmlTools.GetNodeText(node, "TowaryFeatureProducer");
                        string towaryFeatureWarehouseLocation = XmlTools.GetNodeText(node, "TowaryFeatureWarehouseLocation");
                        // IsImportedAsVariant and IsBundle hold feature names: they stay strings
                        // and are not turned into booleans, unlike the flag elements.
                        string towaryFeatureIsImportedAsVariant = XmlTools.GetNodeText(node, "TowaryFeatureIsImportedAsVariant");
                        string towaryFeatureIsBundle = XmlTools.GetNodeText(node, "TowaryFeatureIsBundle");
                        string towaryCategoryDictItemFeatureId = XmlTools.GetNodeText(node, "TowaryCategoryDictItemFeatureId");
                        string towaryProducerDictItemFeatureId = XmlTools.GetNodeText(node, "TowaryProducerDictItemFeatureId");
                        // The parameters prefix and the JSON feature name are stored raw. No JSON
                        // is parsed while loading.
                        string towaryParametersFeaturePrefix = XmlTools.GetNodeText(node, "TowaryParametersFeaturePrefix");
                        string towaryFeatureParametersJson = XmlTools.GetNodeText(node, "TowaryFeatureParametersJson");
                        string categoryRootId = XmlTools.GetNodeText(node, "CategoryRootId");
                        // CategoryRootId falls back to the string "2" when empty and stays text,
                        // so non-numeric values are accepted.
                        string _categoryRootId = String.IsNullOrEmpty(categoryRootId) ? "2" : categoryRootId;
                        // The variant feature names are raw strings without fallbacks: product
                        // name, name, two options and two option values.
                        string wariantyFeatureId = XmlTools.GetNodeText(node, "WariantyFeatureId");
                        string wariantyFeatureProductName = XmlTools.GetNodeText(node, "WariantyFeatureProductName");
                        string wariantyFeatureName = XmlTools.GetNodeText(node, "WariantyFeatureName");
                        string wariantyFeatureOption1 = XmlTools.GetNodeText(node, "WariantyFeatureOption1");
                        string wariantyFeatureOption2 = XmlTools.GetNodeText(node, "WariantyFeatureOption2");
                        string wariantyFeatureOptionValue1 = XmlTools.GetNodeText(node, "WariantyFeatureOptionValue1");
                        string wariantyFeatureOptionValue2 = XmlTools.GetNodeText(node, "WariantyFeatureOptionValue2");
                        // The VAT rate feature id and the default code are stored as read.
                        string definicjeStawekVatFeatureId = XmlTools.GetNodeText(node, "DefinicjeStawekVatFeatureId");
                        string definicjeStawekVatDefaultKod = XmlTools.GetNodeText(node, "DefinicjeStawekVatDefaultKod");
                        // The extra-field reader is called twice on the same node with different
                        // suffixes: "" for the main list and "Zo" for the second. It returns
                        // List<object>. The initializer casts the first list to
                        // ConfigExtraFieldFeatureSync and the second to
                        // ConfigExtraFieldFeatureSyncZo, so each call must yield elements of the
                        // matching type or ToList throws InvalidCastException.
                        List<object> configExtraFieldsFeatureSyncs = Config.ConfigExtraFieldFeatureSync.GetFromXmlFile(session, node, "");
                        List<object> configExtraFieldsFeatureSyncsZo = Config.ConfigExtraFieldFeatureSync.GetFromXmlFile(session, node, "Zo");
                        // DodajBezBledow and NieAktualizujOdDatyGdyBlad are ordinary flags that
                        // are off unless the text is "1".
                        string dokHandloweCzyDodajBezBledow = XmlTools.GetNodeText(node, "DokHandloweCzyDodajBezBledow");
                        string dokHandloweCzyNieAktualizujOdDatyGdyBlad = XmlTools.GetNodeText(node, "DokHandloweCzyNieAktualizujOdDatyGdyBlad");
                        string dokHandloweDataCodeFileIdTxt = XmlTools.GetNodeText(node, "DokHandloweDataCodeFileId");
                        // Each code-file hook is a pair: an integer id that falls back to 0 and a
                        // method name kept as raw text. For example, an empty
                        // DokHandloweDataCodeFileId with a method name present gives id 0 plus
                        // that name. Nothing here checks that the two halves agree.
                        int dokHandloweDataCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweDataCodeFileIdTxt) ? "0" : dokHandloweDataCodeFileIdTxt);
                        string dokHandloweDataCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweDataCodeFileMethodName");
                        string dokHandloweDataOperacjiCodeFileIdTxt = XmlTools.GetNodeText(node, "DokHandloweDataOperacjiCodeFileId");
                        // The operation-date hook uses the same id and name pair. A non-numeric id
                        // throws FormatException from int.Parse, like every other guarded integer
                        // here.
                        int dokHandloweDataOperacjiCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweDataOperacjiCodeFileIdTxt) ? "0" : dokHandloweDataOperacjiCodeFileIdTxt);
                        string dokHandloweDataOperacjiCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweDataOperacjiCodeFileMethodName");
                        string dokHandloweValidatorCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweValidatorCodeFileId");
                        // The document validator pair and the position validator pair below are
                        // separate. They may point at different code files or methods.
                        int dokHandloweValidatorCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweValidatorCodeFileIdText) ? "0" : dokHandloweValidatorCodeFileIdText);
                        string dokHandloweValidatorCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweValidatorCodeFileMethodName");
                        string pozycjeDokHanValidatorCodeFileIdText = XmlTools.GetNodeText(node, "PozycjeDokHanValidatorCodeFileId");
                        int pozycjeDokHanValidatorCodeFileId = int.Parse(String.IsNullOrEmpty(pozycjeDokHanValidatorCodeFileIdText) ? "0" : pozycjeDokHanValidatorCodeFileIdText);
                        string pozycjeDokHanValidatorCodeFileMethodName = XmlTools.GetNodeText(node, "PozycjeDokHanValidatorCodeFileMethodName");
                        string dokHandloweOnAddedCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweOnAddedCodeFileId");
                        // The on-added, on-approved, after-import and update-fields hooks follow
                        // the same pair layout. Each id is parsed separately, so one non-numeric
                        // id among them stops the load even when the others are valid.
                        int dokHandloweOnAddedCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweOnAddedCodeFileIdText) ? "0" : dokHandloweOnAddedCodeFileIdText);
                        string dokHandloweOnAddedCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweOnAddedCodeFileMethodName");
                        string dokHandloweOnZatwierdzonyCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweOnZatwierdzonyCodeFileId");
                        int dokHandloweOnZatwierdzonyCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweOnZatwierdzonyCodeFileIdText) ? "0" : dokHandloweOnZatwierdzonyCodeFileIdText);
                        string dokHandloweOnZatwierdzonyCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweOnZatwierdzonyCodeFileMethodName");
                        string dokHandloweAfterImportCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweAfterImportCodeFileId");
                        int dokHandloweAfterImportCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweAfterImportCodeFileIdText) ? "0" : dokHandloweAfterImportCodeFileIdText);
                        string dokHandloweAfterImportCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweAfterImportCodeFileMethodName");
                        string dokHandloweUpdateFieldsCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweUpdateFieldsCodeFileId");
                        int dokHandloweUpdateFieldsCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweUpdateFieldsCodeFileIdText) ? "0" : dokHandloweUpdateFieldsCodeFileIdText);
                        string dokHandloweUpdateFieldsCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweUpdateFieldsCodeFileMethodName");
                        string dokHandloweUpdateFieldsTypeText = XmlTools.GetNodeText(node, "DokHandloweUpdateFieldsType");
                        // TylkoTeZListy is stored when the text is empty. This enum is separate
                        // from the update-fields hook pair above, so a hook can be set while the
                        // type stays at its preset.
                        UpdateFieldsType dokHandloweUpdateFieldsType = UpdateFieldsType.TylkoTeZListy;
                        if (!String.IsNullOrEmpty(dokHandloweUpdateFieldsTypeText))
                        {
                            Enum.TryParse<UpdateFieldsType>(dokHandloweUpdateFieldsTypeText, out dokHandloweUpdateFieldsType);
                        }
                        // The default contractor GUID is kept as text and not parsed, so its
                        // format is not checked here. The flag after it starts off unless it is
                        // "1".
                        string dokHandloweDefaultKontrahentGuid = XmlTools.GetNodeText(node, "DokHandloweDefaultKontrahentGuid");
                        string dokHandloweCzyZawszeDefaultKontrahent = XmlTools.GetNodeText(node, "DokHandloweCzyZawszeDefaultKontrahent");
                        string dokHandloweKontrahentCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweKontrahentCodeFileId");
                        // The contractor and address hooks use the same id and method pair layout,
                        // with 0 as the id fallback.
                        int dokHandloweKontrahentCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweKontrahentCodeFileIdText) ? "0" : dokHandloweKontrahentCodeFileIdText);
                        string dokHandloweKontrahentCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweKontrahentCodeFileMethodName");
                        string dokHandloweAdresCodeFileIdText = XmlTools.GetNodeText(node, "DokHandloweAdresCodeFileId");
                        int dokHandloweAdresCodeFileId = int.Parse(String.IsNullOrEmpty(dokHandloweAdresCodeFileIdText) ? "0" : dokHandloweAdresCodeFileIdText);
                        string dokHandloweAdresCodeFileMethodName = XmlTools.GetNodeText(node, "DokHandloweAdresCodeFileMethodName");
                        // Three separate flags control individual contractors, and each is stored
                        // independently. Any combination of them can be true at once, and no
                        // precedence is set here.
                        string dokHandloweCzyZakladacKontrahentaIndywidualnego = XmlTools.GetNodeText(node, "DokHandloweCzyZakladacKontrahentaIndywidualnego");
                        string dokHandloweCzyZakladacKontrahentaIndywidualnegoGdyFv = XmlTools.GetNodeText(node, "DokHandloweCzyZakladacKontrahentaIndywidualnegoGdyFv");
                        string dokHandloweCzyZakladacKontrahentaIndywidualnegoZawsze = XmlTools.GetNodeText(node, "DokHandloweCzyZakladacKontrahentaIndywidualnegoZawsze");
                        string dokHandloweCzyKontrIndywKodRownyNazwie = XmlTools.GetNodeText(node, "DokHandloweCzyKontrIndywKodRownyNazwie");
                        string dokHandloweCzyKontrAktualizuj = XmlTools.GetNodeText(node, "DokHandloweCzyKontrAktualizuj");
                        string dokHandloweCzyBlockAddVies = XmlTools.GetNodeText(node, "DokHandloweCzyBlockAddVies");
                        // The email domain blacklist is one raw string, and nothing here splits
                        // it.
                        string dokHandloweEmailDomainsBlackList = XmlTools.GetNodeText(node, "DokHandloweEmailDomainsBlackList");
                        string dokHandloweCzyZatwierdzoneAktualizuj = XmlTools.GetNodeText(node, "DokHandloweCzyZatwierdzoneAktualizuj");
                        string dokHandloweCzyPokrycieNiestandardowe = XmlTools.GetNodeText(node, "DokHandloweCzyPokrycieNiestandardowe");
                        string dokHandloweWooCommerceMetaDataNipKey = XmlTools.GetNodeText(node, "DokHandloweWooCommerceMetaDataNipKey");
                        string dokHandloweRodzajCenyText = XmlTools.GetNodeText(node, "DokHandloweRodzajCeny");
                        // The document price kind has its own Brutto preset, independent of
                        // TowaryRodzajCeny, so product and document price kinds can differ.
                        TowaryRodzajCeny dokHandloweRodzajCeny = TowaryRodzajCeny.Brutto;
                        if (!String.IsNullOrEmpty(dokHandloweRodzajCenyText))
                        {
                            Enum.TryParse<TowaryRodzajCeny>(dokHandloweRodzajCenyText, out dokHandloweRodzajCeny);
                        }
                        string dokHandloweCzyImportStawkaVat = XmlTools.GetNodeText(node, "DokHandloweCzyImportStawkaVat");
                        string dokHandloweRodzajCenyNaPozycjaText = XmlTools.GetNodeText(node, "DokHandloweRodzajCenyNaPozycji");
                        // The element DokHandloweRodzajCenyNaPozycji is read into a local ending
                        // in ...Pozycja, while the property keeps the ...Pozycji name. The preset
                        // is Cena.
                        RodzajCenyNaPozycji dokHandloweRodzajCenyNaPozycja= RodzajCenyNaPozycji.Cena;
                        if (!String.IsNullOrEmpty(dokHandloweRodzajCenyNaPozycjaText))
                        {
                            Enum.TryParse<RodzajCenyNaPozycji>(dokHandloweRodzajCenyNaPozycjaText, out dokHandloweRodzajCenyNaPozycja);
                        }
                        string dokHandloweCzyRabatKwotowy = XmlTools.GetNodeText(node, "DokHandloweCzyRabatKwotowy");
                        string dokHandloweRabatKwotowyNazwa = XmlTools.GetNodeText(node, "DokHandloweRabatKwotowyNazwa");
                        // The discount line name falls back to "Rabat" only for null or empty
                        // text. Whitespace-only text is not empty, so it is kept as given.
                        string _dokHandloweRabatKwotowyNazwa = string.IsNullOrEmpty(dokHandloweRabatKwotowyNazwa) ? "Rabat" : dokHandloweRabatKwotowyNazwa;
                        string dokHandloweCzyRabatKwotowyDostawa = XmlTools.GetNodeText(node, "DokHandloweCzyRabatKwotowyDostawa");
                        string dokHandloweRabatKod = XmlTools.GetNodeText(node, "DokHandloweRabatKod");
                        string dokHandloweCzyNieWarDostTowar = XmlTools.GetNodeText(node, "DokHandloweCzyNieWarDostTowar");
                        string dokHandloweCzyNieAktualizuj = XmlTools.GetNodeText(node, "DokHandloweCzyNieAktualizuj");
                        string dokHandloweCzyMapowanieTowarow = XmlTools.GetNodeText(node, "DokHandloweCzyMapowanieTowarow");
                        // RozbijProdukt is a flag paired with its own price definition string and
                        // a price kind with a Brutto preset. All three are stored even when the
                        // flag is off.
                        string dokHandloweCzyRozbijProdukt = XmlTools.GetNodeText(node, "DokHandloweCzyRozbijProdukt");
                        string dokHandloweCzyRozbijProduktDefinicjaCeny = XmlTools.GetNodeText(node, "DokHandloweCzyRozbijProduktDefinicjaCeny");
                        string dokHandloweCzyRozbijProduktRodzajCenyText = XmlTools.GetNodeText(node, "DokHandloweCzyRozbijProduktRodzajCeny");
                        TowaryRodzajCeny dokHandloweCzyRozbijProduktRodzajCeny = TowaryRodzajCeny.Brutto;
                        if (!String.IsNullOrEmpty(dokHandloweCzyRozbijProduktRodzajCenyText))
                        {
                            Enum.TryParse<TowaryRodzajCeny>(dokHandloweCzyRozbijProduktRodzajCenyText, out dokHandloweCzyRozbijProduktRodzajCeny);
                        }
                        string dokHandloweCzyPrzeliczJednGlowna = XmlTools.GetNodeText(node, "DokHandloweCzyPrzeliczJednGlowna");
                        string dokHandloweFeatureId = XmlTools.GetNodeText(node, "DokHandloweFeatureId");
                        string dokHandloweFeatureNr = XmlTools.GetNodeText(node, "DokHandloweFeatureNr");
                        string dokHandloweDostawaKod = XmlTools.GetNodeText(node, "DokHandloweDostawaKod");

                        string dokHandloweSposobDodawaniaTowarowText = XmlTools.GetNodeText(node, "DokHandloweSposobDodawaniaTowarow");
                        // NieDodawaj is stored when the text is empty; unparseable text gives the
                        // enum's zero member.
                        SposobDodawaniaTowarow dokHandloweSposobDodawaniaTowarow = SposobDodawaniaTowarow.NieDodawaj;
                        if (!String.IsNullOrEmpty(dokHandloweSposobDodawaniaTowarowText))
                        {
                            Enum.TryParse<SposobDodawaniaTowarow>(dokHandloweSposobDodawaniaTowarowText, out dokHandloweSposobDodawaniaTowarow);
                        }
                        string dokHandloweSposobParowaniaTowarowText = XmlTools.GetNodeText(node, "DokHandloweSposobParowaniaTowarow");
                        // Document product pairing has its own element and its own ID preset,
                        // separate from TowaryImportSposobParowania, so the two can be set
                        // differently.
                        SposobParowaniaTowarow dokHandloweSposobParowaniaTowarow = SposobParowaniaTowarow.ID;
                        if (!String.IsNullOrEmpty(dokHandloweSposobParowaniaTowarowText))
                        {
                            Enum.TryParse<SposobParowaniaTowarow>(dokHandloweSposobParowaniaTowarowText, out dokHandloweSposobParowaniaTowarow);
                        }
                        string dokHandloweCzyJednostkaPoKodzie = XmlTools.GetNodeText(node, "DokHandloweCzyJednostkaPoKodzie");
                        string dokHandloweBrakTowaruKod = XmlTools.GetNodeText(node, "DokHandloweBrakTowaruKod");
                        // The payment-history flag comes with separate feature names for trade
                        // documents and for ewidencja documents. All of them are read whatever the
                        // flag holds.
                        string dokHandloweCzyHistoriaPlatnosci = XmlTools.GetNodeText(node, "DokHandloweCzyHistoriaPlatnosci");
                        string dokHandloweFeatureHistoriaPlatnosci = XmlTools.GetNodeText(node, "DokHandloweFeatureHistoriaPlatnosci");
                        string dokHandloweFeatureTelefon = XmlTools.GetNodeText(node, "DokHandloweFeatureTelefon");
                        string dokEwidencjaFeatureHistoriaPlatnosci = XmlTools.GetNodeText(node, "DokEwidencjaFeatureHistoriaPlatnosci");
                        string platnoscFeatureExternalId = XmlTools.GetNodeText(node, "PlatnoscFeatureExternalId");
                        // Position feature names are raw strings. PozycjeDokHanCzyZawszeOpis,
                        // after them, is the only flag in this group.
                        string pozycjeDokHanFeatureId = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureId");
                        string pozycjeDokHanFeatureProductId = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureProductId");
                        string pozycjeDokHanFeatureVariantId = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureVariantId");
                        string pozycjeDokHanFeatureWarehouseId = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureWarehouseId");
                        string pozycjeDokHanFeatureProductSku = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureProductSku");
                        string pozycjeDokHanFeatureProductOrygSku = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureProductOrygSku");
                        string pozycjeDokHanFeatureAdditionalInformations = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureAdditionalInformations");
                        string pozycjeDokHanFeatureZoBaselinkStorage = XmlTools.GetNodeText(node, "PozycjeDokHanFeatureZoBaselinkStorage");
                        string pozycjeDokHanCzyZawszeOpis = XmlTools.GetNodeText(node, "PozycjeDokHanCzyZawszeOpis");
                        string fvCzySync = XmlTools.GetNodeText(node, "FvCzySync");
                        string fvImportModeText = XmlTools.GetNodeText(node, "FvImportMode");
                        // The Fv import mode has a Handel preset. The Par and Zo import modes
                        // below are parsed from their own elements with the same preset, so each
                        // document kind can use a different mode.
                        DokHandloweImportMode fvImportMode = DokHandloweImportMode.Handel;
                        if (!String.IsNullOrEmpty(fvImportModeText))
                        {
                            Enum.TryParse<DokHandloweImportMode>(fvImportModeText, out fvImportMode);
                        }
                        string fvSymbol = XmlTools.GetNodeText(node, "FvSymbol");
                        string fvMagazyn = XmlTools.GetNodeText(node, "FvMagazyn");
                        string fvStanText = XmlTools.GetNodeText(node, "FvStan");
                        // With no named preset, empty and unparseable FvStan text both give the
                        // zero member of StanDokumentuHandlowego. The Par, Zo, returns and
                        // ZoImportAddFv states below follow the same rule.
                        StanDokumentuHandlowego fvStan = default(StanDokumentuHandlowego);
                        if (!String.IsNullOrEmpty(fvStanText))
                        {
                            Enum.TryParse<StanDokumentuHandlowego>(fvStanText, out fvStan);
                        }
                        // The OSS and WDT symbols for Fv are raw strings without fallback.
                        string fvSymbolOss = XmlTools.GetNodeText(node, "FvSymbolOss");
                        string fvSymbolWdt = XmlTools.GetNodeText(node, "FvSymbolWdt");
                        string parCzySync = XmlTools.GetNodeText(node, "ParCzySync");
                        string parImportModeText = XmlTools.GetNodeText(node, "ParImportMode");
                        DokHandloweImportMode parImportMode = DokHandloweImportMode.Handel;
                        if (!String.IsNullOrEmpty(parImportModeText))
                        {
                            Enum.TryParse<DokHandloweImportMode>(parImportModeText, out parImportMode);
                        }
                        string parSymbol = XmlTools.GetNodeText(node, "ParSymbol");
                        string parMagazyn = XmlTools.GetNodeText(node, "ParMagazyn");
                        string parStanText = XmlTools.GetNodeText(node, "ParStan");
                        StanDokumentuHandlowego parStan = default(StanDokumentuHandlowego);
                        if (!String.IsNullOrEmpty(parStanText))
                        {
                            Enum.TryParse<StanDokumentuHandlowego>(parStanText, out parStan);
                        }
                        string parSposobFiskalizacjiText = XmlTools.GetNodeText(node, "ParSposobFiskalizacji");
                        // NieFiskalizuj is the preset. The fiscal printer symbol on the next line
                        // is stored as raw text whatever method is chosen.
                        SposobFiskalizacji parSposobFiskalizacji = SposobFiskalizacji.NieFiskalizuj;
                        if (!String.IsNullOrEmpty(parSposobFiskalizacjiText))
                        {
                            Enum.TryParse<SposobFiskalizacji>(parSposobFiskalizacjiText, out parSposobFiskalizacji);
                        }
                        string parSymbolDrukarkiFiskalnej = XmlTools.GetNodeText(node, "ParSymbolDrukarkiFiskalnej");
                        // GetNodeDate takes an explicit fallback. The start date falls back to a
                        // fixed date written in this call, while the end date on the next line
                        // falls back to Date.Empty. How unreadable date text is handled is decided
                        // inside XmlTools.
                        Date fvPobierzOdDaty = XmlTools.GetNodeDate(node, "FvPobierzOdDaty", new DateTime(2021, 01, 01));
                        Date fvPobierzDoDaty = XmlTools.GetNodeDate(node, "FvPobierzDoDaty", Date.Empty);
                        string fvPobierzDniWsteczTxt = XmlTools.GetNodeText(node, "FvPobierzDniWstecz");
                        // Days back and the starting page both fall back to 0. Non-numeric text
                        // throws FormatException.
                        int fvPobierzDniWstecz = int.Parse(string.IsNullOrEmpty(fvPobierzDniWsteczTxt) ? "0" : fvPobierzDniWsteczTxt);
                        string fvPobierzOdStronyTxt = XmlTools.GetNodeText(node, "FvPobierzOdStrony");
                        int fvPobierzOdStrony = int.Parse(string.IsNullOrEmpty(fvPobierzOdStronyTxt) ? "0" : fvPobierzOdStronyTxt);
                        string fvCzyPozycjaDostawy = XmlTools.GetNodeText(node, "FvCzyPozycjaDostawy");
                        string fvCzyDodajTylkoGdyZo = XmlTools.GetNodeText(node, "FvCzyDodajTylkoGdyZo");
                        string fvCzyRelacjaDoZo = XmlTools.GetNodeText(node, "FvCzyRelacjaDoZo");
                        string fvCzyRelacjaDoZoTylkoZatw = XmlTools.GetNodeText(node, "FvCzyRelacjaDoZoTylkoZatw");
                        string fvCzyRelacjaDoZoSymbolNadrz = XmlTools.GetNodeText(node, "FvCzyRelacjaDoZoSymbolNadrz");
                        string fvCzyImportOpis = XmlTools.GetNodeText(node, "FvCzyImportOpis");
                        string fvCzyNadpisywacOpis = XmlTools.GetNodeText(node, "FvCzyNadpisywacOpis");
                        string fvOpisTemplateText = XmlTools.GetNodeText(node, "FvOpisTemplate");
                        // The template falls back to defaultFvOpisNotatkaTemplate when empty. The
                        // Notatka template below uses the same default, so both start identical
                        // until one of them is set.
                        string _fvOpisTemplate = string.IsNullOrEmpty(fvOpisTemplateText) ? defaultFvOpisNotatkaTemplate : fvOpisTemplateText;
                        string fvCzyImportNotatka = XmlTools.GetNodeText(node, "FvCzyImportNotatka");
                        string fvCzyNadpisywacNotatka = XmlTools.GetNodeText(node, "FvCzyNadpisywacNotatka");
                        string fvNotatkaTemplateText = XmlTools.GetNodeText(node, "FvNotatkaTemplate");
                        string _fvNotatkaTemplate = string.IsNullOrEmpty(fvNotatkaTemplateText) ? defaultFvOpisNotatkaTemplate : fvNotatkaTemplateText;
                        // The delivery position prefix is raw text. The kompletacji flag and
                        // symbol after it are read independently.
                        string fvPrefixPozycjaDostawy = XmlTools.GetNodeText(node, "FvPrefixPozycjaDostawy");
                        string fvCzyDokumentKompletacji = XmlTools.GetNodeText(node, "FvCzyDokumentKompletacji");
                        string fvSymbolDokumentuKompletacji = XmlTools.GetNodeText(node, "FvSymbolDokumentuKompletacji");
                        string zoCzySync = XmlTools.GetNodeText(node, "ZoCzySync");
                        string zoImportModeText = XmlTools.GetNodeText(node, "ZoImportMode");
                        // The Zo import mode is parsed from its own element with the Handel
                        // preset.
                        DokHandloweImportMode zoImportMode = DokHandloweImportMode.Handel;
                        if (!String.IsNullOrEmpty(zoImportModeText))
                        {
                            Enum.TryParse<DokHandloweImportMode>(zoImportModeText, out zoImportMode);
                        }
                        string zoSymbol = XmlTools.GetNodeText(node, "ZoSymbol");
                        string zoSymbolOss = XmlTools.GetNodeText(node, "ZoSymbolOss");
                        // The Zo warehouse symbol and the warehouse hook pair are read
                        // independently, so an account can carry both a fixed warehouse and a
                        // hook.
                        string zoMagazyn = XmlTools.GetNodeText(node, "ZoMagazyn");
                        string zoMagazynCodeFileId = XmlTools.GetNodeText(node, "ZoMagazynCodeFileId");
                        int zoMagazynCodeFileIdValue = int.Parse(String.IsNullOrEmpty(zoMagazynCodeFileId) ? "0" : zoMagazynCodeFileId);
                        string zoMagazynCodeFileMethodName = XmlTools.GetNodeText(node, "ZoMagazynCodeFileMethodName");
                        string zoStanText = XmlTools.GetNodeText(node, "ZoStan");
                        StanDokumentuHandlowego zoStan = default(StanDokumentuHandlowego);
                        if (!String.IsNullOrEmpty(zoStanText))
                        {
                            Enum.TryParse<StanDokumentuHandlowego>(zoStanText, out zoStan);
                        }
                        // Three approval conditions are stored as separate flags, each off unless
                        // "1", and nothing here combines them.
                        string zoStanZatwierdzonyGdyNieMaBrakTowaru = XmlTools.GetNodeText(node, "ZoStanZatwierdzonyGdyNieMaBrakTowaru");
                        string zoStanZatwierdzonyGdyJestPokrycie = XmlTools.GetNodeText(node, "ZoStanZatwierdzonyGdyJestPokrycie");
                        string zoStanZatwierdzonyTylkoWybraneStatusy = XmlTools.GetNodeText(node, "ZoStanZatwierdzonyTylkoWybraneStatusy");
                        string zoIsExportMode = XmlTools.GetNodeText(node, "ZoIsExportMode");
                        string defaultExportStatusId = XmlTools.GetNodeText(node, "DefaultExportStatusId");
                        // These are the same start and end fallbacks as the Fv dates, read from
                        // the Zo elements; the two pairs are independent.
                        Date zoPobierzOdDaty = XmlTools.GetNodeDate(node, "ZoPobierzOdDaty", new DateTime(2021, 01, 01));
                        Date zoPobierzDoDaty = XmlTools.GetNodeDate(node, "ZoPobierzDoDaty", Date.Empty);
                        string zoPobierzDniWsteczTxt = XmlTools.GetNodeText(node, "ZoPobierzDniWstecz");
                        int zoPobierzDniWstecz = int.Parse(string.IsNullOrEmpty(zoPobierzDniWsteczTxt) ? "0" : zoPobierzDniWsteczTxt);
                        string zoPobierzNiepotwierdzone = XmlTools.GetNodeText(node, "ZoPobierzNiepotwierdzone");
                        string zoSetStatusErrorId = XmlTools.GetNodeText(node, "ZoSetStatusErrorId");
                        string zoExtraFieldErrorId = XmlTools.GetNodeText(node, "ZoExtraFieldErrorId");
                        // The feature and extra-field names up to ZoFeatureIsImportant are plain
                        // strings without fallback.
                        string zoFeatureBaselinkerSrcId = XmlTools.GetNodeText(node, "ZoFeatureBaselinkerSrcId");
                        string zoFeatureBaselinkerSrcName = XmlTools.GetNodeText(node, "ZoFeatureBaselinkerSrcName");
                        string zoFeatureBaselinkerExternalId = XmlTools.GetNodeText(node, "ZoFeatureBaselinkerExternalId");
                        string zoFeatureBaselinkerExtraField1 = XmlTools.GetNodeText(node, "ZoFeatureBaselinkerExtraField1");
                        string zoFeatureBaselinkerExtraField2 = XmlTools.GetNodeText(node, "ZoFeatureBaselinkerExtraField2");
                        string zoFeatureOryginalStatus = XmlTools.GetNodeText(node, "ZoFeatureOryginalStatus");
                        string zoFeatureOryginalStatusName = XmlTools.GetNodeText(node, "ZoFeatureOryginalStatusName");
                        string zoFeatureActualStatus = XmlTools.GetNodeText(node, "ZoFeatureActualStatus");
                        string zoFeatureActualStatusName = XmlTools.GetNodeText(node, "ZoFeatureActualStatusName");
                        string zoFeatureExportStatus = XmlTools.GetNodeText(node, "ZoFeatureExportStatus");
                        string zoFeatureExportStatusName = XmlTools.GetNodeText(node, "ZoFeatureExportStatusName");
                        string zoFeatureFinalStatusDateTime = XmlTools.GetNodeText(node, "ZoFeatureFinalStatusDateTime");
                        string zoFeatureDeliveryMethod = XmlTools.GetNodeText(node, "ZoFeatureDeliveryMethod");
                        string zoFeaturePaymentIsCod = XmlTools.GetNodeText(node, "ZoFeaturePaymentIsCod");
                        string zoFeatureDeliveryPrice = XmlTools.GetNodeText(node, "ZoFeatureDeliveryPrice");
                        string zoFeaturePaymentMethod = XmlTools.GetNodeText(node, "ZoFeaturePaymentMethod");
                        string zoFeatureIsConfirmed = XmlTools.GetNodeText(node, "ZoFeatureIsConfirmed");
                        string zoFeaturePaymentDone = XmlTools.GetNodeText(node, "ZoFeaturePaymentDone");
                        string zoFeatureDeliveryPackageNr = XmlTools.GetNodeText(node, "ZoFeatureDeliveryPackageNr");
                        string zoFeatureDeliveryPointId = XmlTools.GetNodeText(node, "ZoFeatureDeliveryPointId");
                        string zoFeatureDeliveryPointInfo = XmlTools.GetNodeText(node, "ZoFeatureDeliveryPointInfo");
                        string zoExtraFieldNumerId = XmlTools.GetNodeText(node, "ZoExtraFieldNumerId");
                        string zoExtraFieldFvNumerId = XmlTools.GetNodeText(node, "ZoExtraFieldFvNumerId");
                        string zoFeatureUserLogin = XmlTools.GetNodeText(node, "ZoFeatureUserLogin");
                        string zoFeatureDeliveryName = XmlTools.GetNodeText(node, "ZoFeatureDeliveryName");
                        string zoFeatureEmail = XmlTools.GetNodeText(node, "ZoFeatureEmail");
                        string zoFeaturePhone = XmlTools.GetNodeText(node, "ZoFeaturePhone");
                        string zoFeatureAddrDescCustomer = XmlTools.GetNodeText(node, "ZoFeatureAddrDescCustomer");
                        string zoFeatureAddrDescDelivery = XmlTools.GetNodeText(node, "ZoFeatureAddrDescDelivery");
                        // ZoPhoneIsJoin is a flag among feature-name strings: it becomes a boolean
                        // through the "1" test, while its neighbours stay text.
                        string zoPhoneIsJoin = XmlTools.GetNodeText(node, "ZoPhoneIsJoin");
                        string zoFeatureWantInvoice = XmlTools.GetNodeText(node, "ZoFeatureWantInvoice");
                        string zoFeatureIsImportant = XmlTools.GetNodeText(node, "ZoFeatureIsImportant");
                        string zoInvoiceImportModeText = XmlTools.GetNodeText(node, "ZoInvoiceImportMode");
                        // Wszystkie is stored when the text is empty.
                        ZoInvoiceImportMode zoInvoiceImportMode = ZoInvoiceImportMode.Wszystkie;
                        if (!String.IsNullOrEmpty(zoInvoiceImportModeText))
                        {
                            Enum.TryParse<ZoInvoiceImportMode>(zoInvoiceImportModeText, out zoInvoiceImportMode);
                        }
                        string zoFeatureUserComments = XmlTools.GetNodeText(node, "ZoFeatureUserComments");
                        string zoFeatureAdminComments = XmlTools.GetNodeText(node, "ZoFeatureAdminComments");
                        string zoFeatureExportAdminComments = XmlTools.GetNodeText(node, "ZoFeatureExportAdminComments");
                        string zoFeatureExportPhone = XmlTools.GetNodeText(node, "ZoFeatureExportPhone");
                        string zoFeatureExportPaymentDone = XmlTools.GetNodeText(node, "ZoFeatureExportPaymentDone");
                        string zoFeatureIsToExport = XmlTools.GetNodeText(node, "ZoFeatureIsToExport");
                        string zoFeatureUrl = XmlTools.GetNodeText(node, "ZoFeatureUrl");
                        string zoFeatureOdbiorca = XmlTools.GetNodeText(node, "ZoFeatureOdbiorca");
                        string zoFeaturePackageId = XmlTools.GetNodeText(node, "ZoFeaturePackageId");
                        string zoFeatureCourierId = XmlTools.GetNodeText(node, "ZoFeatureCourierId");
                        string defaultCourierId = XmlTools.GetNodeText(node, "DefaultCourierId");
                        string zoCzyPozycjaDostawy = XmlTools.GetNodeText(node, "ZoCzyPozycjaDostawy");
                        // RozbijPozycjaDostawy starts off, while RozbijUslugaDostawy, read next,
                        // falls back to "1" and starts on.
                        string zoCzyRozbijPozycjaDostawy = XmlTools.GetNodeText(node, "ZoCzyRozbijPozycjaDostawy");
                        string zoCzyRozbijUslugaDostawyTxt = XmlTools.GetNodeText(node, "ZoCzyRozbijUslugaDostawy");
                        // Traced: empty becomes "1", so ZoCzyRozbijUslugaDostawy is true. "0"
                        // gives false.
                        string zoCzyRozbijUslugaDostawy = String.IsNullOrEmpty(zoCzyRozbijUslugaDostawyTxt) ? "1" : zoCzyRozbijUslugaDostawyTxt;
                        string zoPozycjaDostawyObnizStawkeVatText = XmlTools.GetNodeText(node, "ZoPozycjaDostawyObnizStawkeVat");
                        // NieObnizaj is stored when the text is empty.
                        PozycjaDostawyObnizStawkeVat zoPozycjaDostawyObnizStawkeVat = PozycjaDostawyObnizStawkeVat.NieObnizaj;
                        if (!String.IsNullOrEmpty(zoPozycjaDostawyObnizStawkeVatText))
                        {
                            Enum.TryParse<PozycjaDostawyObnizStawkeVat>(zoPozycjaDostawyObnizStawkeVatText, out zoPozycjaDostawyObnizStawkeVat);
                        }
                        string zoCzyDodajRabatDlaUjemnych = XmlTools.GetNodeText(node, "ZoCzyDodajRabatDlaUjemnych");
                        string zoFeatureRabatName = XmlTools.GetNodeText(node, "ZoFeatureRabatName");
                        // The two Lokalizacja flags and ZoIsSetOdbiorcaKontrahenta are
                        // independent. Each starts off.
                        string zoIsAddLokalizacjaNaOdbiorcy = XmlTools.GetNodeText(node, "ZoIsAddLokalizacjaNaOdbiorcy");
                        string zoIsAlwaysAddNewLokalizacjaNaOdbiorcy = XmlTools.GetNodeText(node, "ZoIsAlwaysAddNewLokalizacjaNaOdbiorcy");
                        string zoIsSetOdbiorcaKontrahenta= XmlTools.GetNodeText(node, "ZoIsSetOdbiorcaKontrahenta");
                        string zoExportIsFromLokalizacjaFirst = XmlTools.GetNodeText(node, "ZoExportIsFromLokalizacjaFirst");
                        string zoExportIsImportAfter = XmlTools.GetNodeText(node, "ZoExportIsImportAfter");
                        string zoEksportCzyPominBufor = XmlTools.GetNodeText(node, "ZoEksportCzyPominBufor");
                        string zoCzyImportOpis = XmlTools.GetNodeText(node, "ZoCzyImportOpis");
                        string zoCzyNadpisywacOpis = XmlTools.GetNodeText(node, "ZoCzyNadpisywacOpis");
                        string zoOpisTemplateText = XmlTools.GetNodeText(node, "ZoOpisTemplate");
                        // The Zo templates fall back to defaultZoOpisNotatkaTemplate, which is a
                        // different default from the one used for Fv templates.
                        string _zoOpisTemplate = string.IsNullOrEmpty(zoOpisTemplateText) ? defaultZoOpisNotatkaTemplate : zoOpisTemplateText;
                        string zoCzyImportNotatka = XmlTools.GetNodeText(node, "ZoCzyImportNotatka");
                        string zoCzyNadpisywacNotatka = XmlTools.GetNodeText(node, "ZoCzyNadpisywacNotatka");
                        string zoNotatkaTemplateText = XmlTools.GetNodeText(node, "ZoNotatkaTemplate");
                        string _zoNotatkaTemplate = string.IsNullOrEmpty(zoNotatkaTemplateText) ? defaultZoOpisNotatkaTemplate : zoNotatkaTemplateText;
                        // The Zo flags for Fv export, Zw, Wz, resources and returns each start
                        // off.
                        string zoCzyEksportFv = XmlTools.GetNodeText(node, "ZoCzyEksportFv");
                        string zoCzySyncZw = XmlTools.GetNodeText(node, "ZoCzySyncZw");
                        string zoCzySyncWz = XmlTools.GetNodeText(node, "ZoCzySyncWz");
                        string zoCzyZasoby = XmlTools.GetNodeText(node, "ZoCzyZasoby");
                        string zoCzySyncZwroty = XmlTools.GetNodeText(node, "ZoCzySyncZwroty");
                        string zoZwrotySymbol = XmlTools.GetNodeText(node, "ZoZwrotySymbol");
                        string zoZwrotyStanText = XmlTools.GetNodeText(node, "ZoZwrotyStan");
                        StanDokumentuHandlowego zoZwrotyStan = default(StanDokumentuHandlowego);
                        if (!String.IsNullOrEmpty(zoZwrotyStanText))
                        {
                            Enum.TryParse<StanDokumentuHandlowego>(zoZwrotyStanText, out zoZwrotyStan);
                        }
                        // Return feature names are raw strings, read whether or not
                        // ZoCzySyncZwroty is on.
                        string zoZwrotyFeatureId = XmlTools.GetNodeText(node, "ZoZwrotyFeatureId");
                        string zoZwrotyFeatureOryginalStatus = XmlTools.GetNodeText(node, "ZoZwrotyFeatureOryginalStatus");
                        string zoZwrotyFeatureOryginalStatusName = XmlTools.GetNodeText(node, "ZoZwrotyFeatureOryginalStatusName");
                        string zoZwrotyFeatureActualStatus = XmlTools.GetNodeText(node, "ZoZwrotyFeatureActualStatus");
                        string zoZwrotyFeatureActualStatusName = XmlTools.GetNodeText(node, "ZoZwrotyFeatureActualStatusName");
                        string zoZwrotyPozycjaFeatureId = XmlTools.GetNodeText(node, "ZoZwrotyPozycjaFeatureId");
                        // The resources symbol and its document and position feature names are
                        // plain strings.
                        string zasobySymbol = XmlTools.GetNodeText(node, "ZasobySymbol");
                        string zasobyDokumentFeatureLastDate = XmlTools.GetNodeText(node, "ZasobyDokumentFeatureLastDate");
                        string zasobyDokumentFeatureIsCompleted = XmlTools.GetNodeText(node, "ZasobyDokumentFeatureIsCompleted");
                        string zasobyPozycjaFeatureCode = XmlTools.GetNodeText(node, "ZasobyPozycjaFeatureCode");
                        string zasobyPozycjaFeatureTowarId = XmlTools.GetNodeText(node, "ZasobyPozycjaFeatureTowarId");
                        string zasobyPozycjaFeatureTowarSku = XmlTools.GetNodeText(node, "ZasobyPozycjaFeatureTowarSku");
                        string zasobyPozycjaFeatureTowarSku2 = XmlTools.GetNodeText(node, "ZasobyPozycjaFeatureTowarSku2");
                        string zoEksportFvCzyRozpoznajSerieNum = XmlTools.GetNodeText(node, "ZoEksportFvCzyRozpoznajSerieNum");
                        string zoEksportFvCzyPominBufor = XmlTools.GetNodeText(node, "ZoEksportFvCzyPominBufor");
                        string zoEksportFvCzyBezIdZo = XmlTools.GetNodeText(node, "ZoEksportFvCzyBezIdZo");
                        string zoEksportFvSymbole = XmlTools.GetNodeText(node, "ZoEksportFvSymbole");
                        string zoEksportFvTylkoKsef = XmlTools.GetNodeText(node, "ZoEksportFvTylkoKsef");
                        string zoEksportFvCzyWydrukTxt = XmlTools.GetNodeText(node, "ZoEksportFvCzyWydruk");
                        // Printing is on by default: null or empty text becomes "1". It is the
                        // only Zo-export-Fv flag here with that fallback.
                        string zoEksportFvCzyWydruk = String.IsNullOrEmpty(zoEksportFvCzyWydrukTxt) ? "1" : zoEksportFvCzyWydrukTxt;
                        string zoEksportFvCzyBezDodawaniaDokumentu = XmlTools.GetNodeText(node, "ZoEksportFvCzyBezDodawaniaDokumentu");
                        string zoEksportFvExtraFieldPdfId = XmlTools.GetNodeText(node, "ZoEksportFvExtraFieldPdfId");
                        string zoEksportFvExtraFieldKorektaPdfId = XmlTools.GetNodeText(node, "ZoEksportFvExtraFieldKorektaPdfId");
                        string zoEksportFvFeatureId = XmlTools.GetNodeText(node, "ZoEksportFvFeatureId");
                        string zoEksportFvFeatureTylkoAdmin = XmlTools.GetNodeText(node, "ZoEksportFvFeatureTylkoAdmin");
                        string zoEksportFvFeatureCzyPominac = XmlTools.GetNodeText(node, "ZoEksportFvFeatureCzyPominac");
                        string zoEksportFvFeatureCzyWyslanoPdf = XmlTools.GetNodeText(node, "ZoEksportFvFeatureCzyWyslanoPdf");
                        string zoEksportFvFeaturePaymentDate = XmlTools.GetNodeText(node, "ZoEksportFvFeaturePaymentDate");
                        // The print flags for original and duplicate are separate and both start
                        // off, so an account with neither set has both false.
                        string zoEksportFvPrintParamOryginal = XmlTools.GetNodeText(node, "ZoEksportFvPrintParamOryginal");
                        string zoEksportFvPrintParamDuplikat = XmlTools.GetNodeText(node, "ZoEksportFvPrintParamDuplikat");
                        // The copies count goes through ToolsModel.ParseStringToInt instead of the
                        // guarded int.Parse used elsewhere. Its handling of empty or non-numeric
                        // text is decided by that helper, not by a fallback here.
                        int zoEksportFvPrintParamKopie = Models.Tools.ToolsModel.ParseStringToInt(XmlTools.GetNodeText(node, "ZoEksportFvPrintParamKopie"));
                        string zoEksportFvPrintParamRabat = XmlTools.GetNodeText(node, "ZoEksportFvPrintParamRabat");
                        string zoEksportFvPrintParamWgCen = XmlTools.GetNodeText(node, "ZoEksportFvPrintParamWgCen");
                        string zoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy = XmlTools.GetNodeText(node, "ZoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy");
                        // The Zw symbol, source warehouse and logistic product code are raw text.
                        // ZwUstawOdbiorce is the only flag among them.
                        string zwSymbol = XmlTools.GetNodeText(node, "ZwSymbol");
                        string zwMagazynZrodlowy = XmlTools.GetNodeText(node, "ZwMagazynZrodlowy");
                        string zwUstawOdbiorce = XmlTools.GetNodeText(node, "ZwUstawOdbiorce");
                        string zwTowarLogistycznyKod = XmlTools.GetNodeText(node, "ZwTowarLogistycznyKod");
                        // The Wz and Mm symbols, the Wz warehouse and the Wz feature names are raw
                        // strings. WzImportTylkoPokrycie, below them, is a flag.
                        string wzSymbol = XmlTools.GetNodeText(node, "WzSymbol");
                        string mmSymbol = XmlTools.GetNodeText(node, "MmSymbol");
                        string wzMagazyn = XmlTools.GetNodeText(node, "WzMagazyn");
                        string wzFeatureKolejnoscDostawy = XmlTools.GetNodeText(node, "WzFeatureKolejnoscDostawy");
                        string wzFeaturePojazd = XmlTools.GetNodeText(node, "WzFeaturePojazd");
                        string wzFeatureNrTransportu = XmlTools.GetNodeText(node, "WzFeatureNrTransportu");
                        string wzPozycjaFeatureIloscLogistyczna = XmlTools.GetNodeText(node, "WzPozycjaFeatureIloscLogistyczna");
                        string wzImportTylkoPokrycie = XmlTools.GetNodeText(node, "WzImportTylkoPokrycie");
                        // The token readers take only the node, not the session. All three run for
                        // every account whatever its Type, so each account carries whatever all
                        // three return.
                        ResponseApiloAccessTokenGet apiAccessJson = ResponseApiloAccessTokenGet.GetFromXmlFile(node);
                        ResponseAllegroAccessToken apiAccessTokenJson = ResponseAllegroAccessToken.GetFromXmlFile(node);
                        ResponseEbayAccessToken apiAccessTokenJsonEbay = ResponseEbayAccessToken.GetFromXmlFile(node);
                        // The typed list readers each receive the session and this Account node,
                        // and they run before the account object exists.
                        List<ConfigExportFvTemplate> configExportFvTemplates = ConfigExportFvTemplate.GetFromXmlFile(session, node);
                        List<ConfigFeatureDefaultValue> configFeatureDefaultValues = ConfigFeatureDefaultValue.GetFromXmlFile(session, node);
                        // Both serie-symbol readers also take type, which is why Type has to be
                        // parsed earlier in this pass.
                        List<ConfigSerieDocumentSymbolHandel> configSerieDocumentSymbolsHandel = ConfigSerieDocumentSymbolHandel.GetFromXmlFile(session, node, type);
                        List<ConfigSerieDocumentSymbolEwidencja> configSerieDocumentSymbolsEwidencja = ConfigSerieDocumentSymbolEwidencja.GetFromXmlFile(session, node, type);
                        List<ConfigBaselinkerWarehouse> configBaselinkerWarehouses = ConfigBaselinkerWarehouse.GetFromXmlFile(session, node);
                        List<ConfigBaselinkerPriceGroup> configBaselinkerPriceGroups = ConfigBaselinkerPriceGroup.GetFromXmlFile(session, node);
                        // The order statuses, return statuses, export statuses, rules and sources
                        // read here are back-linked in the second pass. The warehouse, price group
                        // and delivery VAT lists are not.
                        List<ConfigOrderStatus> configOrderStatuses = ConfigOrderStatus.GetFromXmlFile(session, node);
                        List<ConfigReturnStatus> configReturnStatuses = Config.ConfigReturnStatus.GetFromXmlFile(session, node);
                        List<ConfigOrderStatusExport> configOrderStatusesExport = ConfigOrderStatusExport.GetFromXmlFile(session, node);
                        List<ConfigOrderStatusRule> configOrderStatusRules = ConfigOrderStatusRule.GetFromXmlFile(session, node);
                        List<ConfigOrderSource> configOrderSources = ConfigOrderSource.GetFromXmlFile(session, node);
                        List<ConfigDeliveryVatUsluga> configDeliveryVatUslugi = ConfigDeliveryVatUsluga.GetFromXmlFile(session, node);
                        // The import order-status reader is called with "Fv" and "Par", and the
                        // integration configuration reader with "Fv" and "Zo". All four return
                        // List<object> and are cast in the initializer. Only the two import-status
                        // lists are back-linked later.
                        List<object> configBaselinkerImportOrderStatusesFv = ConfigBaselinkerImportOrderStatus.GetFromXmlFile(session, node, "Fv");
                        List<object> configBaselinkerImportOrderStatusesPar = ConfigBaselinkerImportOrderStatus.GetFromXmlFile(session, node, "Par");
                        List<object> configBaselinkerIntegrationConfigurationsFv = ConfigBaselinkerIntegrationConfiguration.GetFromXmlFile(session, node, "Fv");
                        List<object> configBaselinkerIntegrationConfigurationsZo = ConfigBaselinkerIntegrationConfiguration.GetFromXmlFile(session, node, "Zo");
                        // The payment methods are the last list here that the second pass links
                        // back to the account.
                        List<Config.SposobZaplatyPaymentNew> sposobyZaplatyPaymentNew = Config.SposobZaplatyPaymentNew.GetFromXmlFile(session, node);
                        // The ewidencja symbols cover domestic, EU, non-EU and OSS cases, each
                        // with a separate correction symbol. All are kept as raw strings.
                        string ewiFeatureId = XmlTools.GetNodeText(node, "EwiFeatureId");
                        string ewiDefaultKontrahentGuid = XmlTools.GetNodeText(node, "EwiDefaultKontrahentGuid");
                        string ewiCzyScalacPozycjeWgVat = XmlTools.GetNodeText(node, "EwiCzyScalacPozycjeWgVat");
                        string ewiZoSymbolKraj = XmlTools.GetNodeText(node, "EwiZoSymbolKraj");
                        string ewiFvSymbolKraj = XmlTools.GetNodeText(node, "EwiFvSymbolKraj");
                        string ewiFvSymbolKrajKorekta = XmlTools.GetNodeText(node, "EwiFvSymbolKrajKorekta");
                        string ewiFvSymbolUe = XmlTools.GetNodeText(node, "EwiFvSymbolUe");
                        string ewiFvSymbolUeKorekta = XmlTools.GetNodeText(node, "EwiFvSymbolUeKorekta");
                        string ewiFvSymbolPozaUe = XmlTools.GetNodeText(node, "EwiFvSymbolPozaUe");
                        string ewiFvSymbolPozaUeKorekta = XmlTools.GetNodeText(node, "EwiFvSymbolPozaUeKorekta");
                        string ewiFvSymbolOss = XmlTools.GetNodeText(node, "EwiFvSymbolOss");
                        string ewiFvSymbolOssKorekta = XmlTools.GetNodeText(node, "EwiFvSymbolOssKorekta");
                        /************paragony***********/
                        string ewiParSymbolKraj = XmlTools.GetNodeText(node, "EwiParSymbolKraj");
                        string ewiParSymbolPozaUe = XmlTools.GetNodeText(node, "EwiParSymbolPozaUe");
                        string ewiParSymbolOss = XmlTools.GetNodeText(node, "EwiParSymbolOss");
                        string ewiPozycjaDostawyRodzajText = XmlTools.GetNodeText(node, "EwiPozycjaDostawyRodzaj");
                        // Uslugi is stored when the text is empty.
                        EwiRodzajPozycjiDostawy ewiPozycjaDostawyRodzaj = EwiRodzajPozycjiDostawy.Uslugi;
                        if (!String.IsNullOrEmpty(ewiPozycjaDostawyRodzajText))
                        {
                            Enum.TryParse<EwiRodzajPozycjiDostawy>(ewiPozycjaDostawyRodzajText, out ewiPozycjaDostawyRodzaj);
                        }
                        // The payment-method sync flag, hook pair and feature names follow the
                        // same layout as the hooks above, with the id falling back to 0.
                        string sposobyZaplatyCzySync = XmlTools.GetNodeText(node, "SposobyZaplatyCzySync");
                        string sposobyZaplatyCodeFileId = XmlTools.GetNodeText(node, "SposobyZaplatyCodeFileId");
                        int sposobyZaplatyCodeFileIdValue = int.Parse(String.IsNullOrEmpty(sposobyZaplatyCodeFileId) ? "0" : sposobyZaplatyCodeFileId);
                        string sposobyZaplatyCodeFileMethodName = XmlTools.GetNodeText(node, "SposobyZaplatyCodeFileMethodName");
                        string sposobyZaplatyFeatureId = XmlTools.GetNodeText(node, "SposobyZaplatyFeatureId");
                        string sposobyZaplatyFeatureDostawaId = XmlTools.GetNodeText(node, "SposobyZaplatyFeatureDostawaId");
                        string sposobyZaplatyFeatureWaluta = XmlTools.GetNodeText(node, "SposobyZaplatyFeatureWaluta");
                        string sposobyZaplatyFeatureSource = XmlTools.GetNodeText(node, "SposobyZaplatyFeatureSource");
                        string sposobyZaplatyDefaultNazwa = XmlTools.GetNodeText(node, "SposobyZaplatyDefaultNazwa");
                        // The contractor import, export and id sync flags are independent booleans
                        // that start off.
                        string kontrahenciCzySyncImport = XmlTools.GetNodeText(node, "KontrahenciCzySyncImport");
                        string kontrahenciCzySyncExport = XmlTools.GetNodeText(node, "KontrahenciCzySyncExport");
                        string kontrahenciCzySyncId = XmlTools.GetNodeText(node, "KontrahenciCzySyncId");
                        // KontrahenciExportOdDaty stays a string, like the Global...OdDaty values,
                        // and is not parsed as a date.
                        string kontrahenciExportOdDaty = XmlTools.GetNodeText(node, "KontrahenciExportOdDaty");
                        string kontrahenciExportFeatures = XmlTools.GetNodeText(node, "KontrahenciExportFeatures");
                        string kontrahenciImportSposobParowaniaText = XmlTools.GetNodeText(node, "KontrahenciImportSposobParowania");
                        // SposobParowaniaKontrahentow is a different enum from
                        // SposobParowaniaTowarow, though both use ID as the preset.
                        SposobParowaniaKontrahentow kontrahenciImportSposobParowania = SposobParowaniaKontrahentow.ID;
                        if (!string.IsNullOrEmpty(kontrahenciImportSposobParowaniaText))
                        {
                            Enum.TryParse<SposobParowaniaKontrahentow>(kontrahenciImportSposobParowaniaText, out kontrahenciImportSposobParowania);
                        }
                        string kontrahenciFeatureId = XmlTools.GetNodeText(node, "KontrahenciFeatureId");
                        string kontrahenciFeatureExternalId = XmlTools.GetNodeText(node, "KontrahenciFeatureExternalId");
                        string kontrahenciFeatureCreditLimit = XmlTools.GetNodeText(node, "KontrahenciFeatureCreditLimit");
                        // ZoImportAddFv keeps one symbol per case: with NIP, without NIP, without
                        // Fv and with or without NIP, OSS, WDT and export. Each is a raw string.
                        string zoImportAddFvSymbolFeatureName = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolFeatureName");
                        string zoImportAddFvSymbolNip = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolNip");
                        string zoImportAddFvSymbolBezNip = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolBezNip");
                        string zoImportAddFvSymbolBezFvNip = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolBezFvNip");
                        string zoImportAddFvSymbolBezFvBezNip = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolBezFvBezNip");
                        string zoImportAddFvSymbolOss = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolOss");
                        string zoImportAddFvSymbolWdt = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolWdt");
                        string zoImportAddFvSymbolFvEksportowa = XmlTools.GetNodeText(node, "ZoImportAddFvSymbolFvEksportowa");
                        string zoImportAddFvStanText = XmlTools.GetNodeText(node, "ZoImportAddFvStan");
                        StanDokumentuHandlowego zoImportAddFvStan = default(StanDokumentuHandlowego);
                        if (!String.IsNullOrEmpty(zoImportAddFvStanText))
                        {
                            Enum.TryParse<StanDokumentuHandlowego>(zoImportAddFvStanText, out zoImportAddFvStan);
                        }
                        string zoImportAddFvFeatureOznaczDoFiskalizacji = XmlTools.GetNodeText(node, "ZoImportAddFvFeatureOznaczDoFiskalizacji");
                        string zoImportAddFvOpoznienieText = XmlTools.GetNodeText(node, "ZoImportAddFvOpoznienie");
                        // The delay falls back to 0. Non-numeric text throws FormatException.
                        int zoImportAddFvOpoznienie = int.Parse(String.IsNullOrEmpty(zoImportAddFvOpoznienieText) ? "0" : zoImportAddFvOpoznienieText);
                        // The object initializer runs after the ConfigAccount(session)
                        // constructor, so that constructor sees none of these values. The "1"
                        // comparisons and the "admin" fallback happen here. Each
                        // ?.Cast<T>().ToList() keeps a null list as null, and ToList forces the
                        // cast, so an element of another type throws before Add. An account is
                        // added only once every read above has succeeded.
                        result.Add(new ConfigAccount(session)
                        {
                            Name = name,
                            Type = type,
                            IsActive = isActive == "1" ? true : false,
                            IsSimpleMode = isSimpleMode == "1" ? true : false,
                            IsSandbox = _isSandbox == "1" ? true : false,
                            ApiEntryPoint = apiEntryPoint,
                            ApiAuthEntryPoint = apiAuthEntryPoint,
                            DefaultFeaturesPrefix = defaultFeaturesPrefix,
                            DefaultFeaturesSuffix = defaultFeaturesSuffix,
                            ApiAdminDirectory = String.IsNullOrEmpty(apiAdminDirectory) ? "admin" : apiAdminDirectory,
                            ApiToken = apiToken,
                            ApiClientId = apiClientId,
                            ApiClientSecret = apiClientSecret,
                            ApiRuName = apiRuName,
                            ApiSignInUrl = apiSignInUrl,
                            ApiAccessTokenOAuth2 = apiAccessJson,
                            ApiAccessTokenOAuthAllegro = apiAccessTokenJson,
                            ApiAccessTokenOAuthEbay = apiAccessTokenJsonEbay,
                            BaselinkerIsProductNewApi = _baselinkerIsProductNewApi == "1" ? true : false,
                            ProductsInventoryId = productsInventoryId,
                            ProductsStorageId = productsStorageId,
                            ApiLimit = apiLimit,
                            ApiLimitExceededHandler = apiLimitExceededHandler,
                            ApiLimitExceededDelaySeconds = apiLimitExceededDelaySeconds,
                            ApiEveryRequestDelayMilliseconds = apiEveryRequestDelayMilliseconds,
                            LanguageLocaleId = languageLocaleId,
                            MagentoAttributeSetId = magentoAttributeSetId,
                            IsPresta8 = isPresta8 == "1" ? true : false,
                            TowarKodPrefiks = towarKodPrefiks,
                            TowarKodSufiks = towarKodSufiks,
                            IsGlobalFeatures = isGlobalFeatures == "1" ? true : false,
                            GlobalFvFeaturePobierzOdDaty = globalFvFeaturePobierzOdDaty,
                            GlobalZoFeaturePobierzOdDaty = globalZoFeaturePobierzOdDaty,
                            GlobalKontrahenciFeatureExportOdDaty = globalKontrahenciFeatureExportOdDaty,
                            TowaryCzySyncExport = towaryCzyExport == "1" ? true : false,
                            TowaryCzySyncExportCena = towaryCzyExportCena == "1" ? true : false,
                            TowaryCzySyncExportStVat = towaryCzyExportStVat == "1" ? true : false,
                            TowaryCzySyncExportZdjecia = towaryCzyExportZdjecia == "1" ? true : false,
                            TowaryCzySyncExportDescription = towaryCzyExportDescription == "1" ? true : false,
                            TowaryCzySyncExportIlosc = towaryCzyExportIlosc == "1" ? true : false,
                            TowaryCzySyncExportLokalizacja = _towaryCzyExportLokalizacja == "1" ? true : false,
                            TowaryCzySyncExportWeight = towaryCzyExportWeight == "1" ? true : false,
                            TowaryCzySyncExportDimensions = towaryCzyExportDimensions == "1" ? true : false,
                            TowaryCzySyncExportCategory = towaryCzyExportCategory == "1" ? true : false,
                            TowaryCzySyncExportProducer = towaryCzyExportProducer == "1" ? true : false,
                            TowaryCzySyncExportExtraFields = towaryCzyExportExtraFields == "1" ? true : false,
                            TowaryCzySyncExportEan = towaryCzyExportEan == "1" ? true : false,
                            TowaryCzySyncExportNazwa = towaryCzyExportNazwa == "1" ? true : false,
                            TowaryCzySyncExportSku = towaryCzyExportSku == "1" ? true : false,
                            TowaryCzySyncExportZaznaczone = _towaryCzyExportZaznaczone == "1" ? true : false,
                            TowaryCzySyncExportZmienione = towaryCzyExportZmienione == "1" ? true : false,
                            TowarySyncExportZmienioneSymbole = towarySyncExportZmienioneSymbole,
                            TowarySyncExportZmienioneDniWstecz = towarySyncExportZmienioneDniWsteczValue,
                            TowarySyncExportGuidNadrzednego = towarySyncExportGuidNadrzednego,
                            TowarySyncExportUslugiJakoZestawy = towarySyncExportUslugiJakoZestawy == "1" ? true : false,
                            TowaryExportFeatures = towaryExportFeatures,
                            TowaryEanMetaDataKey = towaryEanMetaDataKey,
                            TowaryCzySyncImport = towaryCzyImport == "1" ? true : false,
                            TowaryCzySyncImportCena = towaryCzyImportCena == "1" ? true : false,
                            TowaryCzySyncImportStVat = towaryCzyImportStVat == "1" ? true : false,
                            TowaryCzySyncImportZdjecia = towaryCzyImportZdjecia == "1" ? true : false,
                            TowaryCzySyncImportDescription = towaryCzyImportDescription == "1" ? true : false,
                            TowaryCzySyncImportIlosc = towaryCzyImportIlosc == "1" ? true : false,
                            TowaryCzySyncImportLokalizacja = _towaryCzyImportLokalizacja == "1" ? true : false,
                            TowaryCzySyncImportWeight = towaryCzyImportWeight == "1" ? true : false,
                            TowaryCzySyncImportDimensions = towaryCzyImportDimensions == "1" ? true : false,
                            TowaryCzySyncImportCategory = towaryCzyImportCategory == "1" ? true : false,
                            TowaryCzySyncImportProducer = towaryCzyImportProducer == "1" ? true : false,
                            TowaryCzySyncImportExtraFields = towaryCzyImportExtraFields == "1" ? true : false,
                            TowaryCzySyncImportEan = towaryCzyImportEan == "1" ? true : false,
                            TowaryCzySyncImportNazwa = towaryCzyImportNazwa == "1" ? true : false,
                            TowaryCzyScalNazweWariantu = towaryCzyImportScalNazweWariantu == "1" ? true : false,
                            TowaryCzySyncImportSku = towaryCzyImportSku == "1" ? true : false,
                            TowaryCzySyncImportWarKon = _towaryImportSyncWarKon == "1" ? true : false,
                            TowaryCzySyncImportPrzeliczniki = towaryImportPrzeliczniki == "1" ? true : false,
                            TowaryImportSposobParowania = towaryImportSposobParowania,
                            TowaryCzySyncAllegroOffers = towaryCzyImportAllegroOffers == "1" ? true : false,
                            TowaryFeatureAllegroOffersIds = towaryFeatureAllegroOffersIds,
                            TowaryFeatureAllegroResponsibleProducerId = towaryFeatureAllegroResponsibleProducerId,
                            TowaryFeatureAllegroResponsiblePersonId = towaryFeatureAllegroResponsiblePersonId,
                            TowaryFeatureAllegroSafetyInformationType = towaryFeatureAllegroSafetyInformationType,
                            TowaryFeatureAllegroSafetyInformationDescription = towaryFeatureAllegroSafetyInformationDescription,
                            TowaryFeatureAllegroShippingRateId = towaryFeatureAllegroShippingRateId,
                            TowaryFeatureAllegroImpliedWarrantyId = towaryFeatureAllegroImpliedWarrantyId,
                            TowaryFeatureAllegroReturnPolicyId = towaryFeatureAllegroReturnPolicyId,
                            TowaryFeatureAdditionalDeliveryTimes = towaryFeatureAdditionalDeliveryTimes,
                            TowaryFeatureDeliveryInStock = towaryFeatureDeliveryInStock,
                            TowaryFeatureDeliveryOutStock = towaryFeatureDeliveryOutStock,
                            TowaryFeatureOutOfStock = towaryFeatureOutOfStock,
                            TowaryFeatureAvailableNow = towaryFeatureAvailableNow,
                            TowaryFeatureAvailableLater = towaryFeatureAvailableLater,
                            TowaryFeatureAvailableDate = towaryFeatureAvailableDate,
                            TowaryDefinicjaCeny = towaryDefinicjaCeny,
                            TowaryDefinicjaCenyZakupu = towaryDefinicjaCenyZakupu,
                            TowaryRodzajCeny = towaryRodzajCeny,
                            TowaryRodzajCenyZakupu = towaryRodzajCenyZakupu,
                            TowaryCzyExportDefaultPriceGroup = _towaryCzyExportDefaultPriceGroup == "1" ? true : false,
                            TowaryPhotosMode = towaryPhotosMode,
                            TowaryPhotosBase64Mode = towaryPhotosBase64Mode,
                            TowaryPhotosBasePrefixName = towaryPhotosBasePrefixName,
                            TowaryPhotosBaseSubType = towaryPhotosBaseSubType,
                            TowaryPhotosFeatureId = towaryPhotosFeatureId,
                            TowaryFeatureDescription = towaryFeatureDescription,
                            TowaryFeatureIsActive = towaryFeatureIsActive,
                            TowaryFeatureSynchrWarDost = towaryFeatureSynchrWarDost,
                            TowaryFeatureId = towaryFeatureId,
                            TowaryFeatureSku = towaryFeatureSku,
                            TowaryFeaturePhotosUrls = towaryFeaturePhotosUrls,
                            TowaryFeatureIloscDostepna = towaryFeatureIloscDostepna,
                            TowaryFeatureIloscExport = towaryFeatureIloscExport,
                            TowaryMasowyEksportPaczka = towaryMasowyEksportPaczka,
                            TowaryCzyExportDefaultWarehouse = towaryCzyExportDefaultWarehouse == "1" ? true : false,
                            TowaryCzyExportWszystkieMagazyny = towaryCzyExportWszystkieMagazyny == "1" ? true : false,
                            TowaryFeatureIloscImport = towaryFeatureIloscImport,
                            TowaryFeatureRezerwacjaImport = towaryFeatureRezerwacjaImport,
                            TowaryFeatureSynchrWarKon = towaryFeatureSynchrWarKon,
                            TowaryFeatureWeight = towaryFeatureWeight,
                            TowaryFeatureHeight = towaryFeatureHeight,
                            TowaryFeatureWidth = towaryFeatureWidth,
                            TowaryFeatureLength = towaryFeatureLength,
                            TowaryFeatureCategory = towaryFeatureCategory,
                            TowaryFeatureProducer = towaryFeatureProducer,
                            TowaryFeatureWarehouseLocation = towaryFeatureWarehouseLocation,
                            TowaryFeatureIsImportedAsVariant = towaryFeatureIsImportedAsVariant,
                            TowaryFeatureIsBundle = towaryFeatureIsBundle,
                            TowaryCategoryDictItemFeatureId = towaryCategoryDictItemFeatureId,
                            TowaryProducerDictItemFeatureId = towaryProducerDictItemFeatureId,
                            TowaryParametersFeaturePrefix = towaryParametersFeaturePrefix,
                            TowaryFeatureParametersJson = towaryFeatureParametersJson,
                            CategoryRootId = _categoryRootId,
                            WariantyFeatureId = wariantyFeatureId,
                            WariantyFeatureProductName = wariantyFeatureProductName,
                            WariantyFeatureName = wariantyFeatureName,
                            WariantyFeatureOption1 = wariantyFeatureOption1,
                            WariantyFeatureOption2 = wariantyFeatureOption2,
                            WariantyFeatureOptionValue1 = wariantyFeatureOptionValue1,
                            WariantyFeatureOptionValue2 = wariantyFeatureOptionValue2,
                            DefinicjeStawekVatFeatureId = definicjeStawekVatFeatureId,
                            DefinicjeStawekVatDefaultKod = definicjeStawekVatDefaultKod,
                            ConfigExtraFieldFeatureSyncs = configExtraFieldsFeatureSyncs?.Cast<Config.ConfigExtraFieldFeatureSync>().ToList(),
                            ConfigExtraFieldFeatureSyncsZo = configExtraFieldsFeatureSyncsZo?.Cast<Config.ConfigExtraFieldFeatureSyncZo>().ToList(),
                            DokHandloweCzyDodajBezBledow = dokHandloweCzyDodajBezBledow == "1" ? true : false,
                            DokHandloweCzyNieAktualizujOdDatyGdyBlad = dokHandloweCzyNieAktualizujOdDatyGdyBlad == "1" ? true : false,
                            DokHandloweDataCodeFileId = dokHandloweDataCodeFileId,
                            DokHandloweDataCodeFileMethodName = dokHandloweDataCodeFileMethodName,
                            DokHandloweDataOperacjiCodeFileId = dokHandloweDataOperacjiCodeFileId,
                            DokHandloweDataOperacjiCodeFileMethodName = dokHandloweDataOperacjiCodeFileMethodName,
                            DokHandloweValidatorCodeFileId = dokHandloweValidatorCodeFileId,
                            DokHandloweValidatorCodeFileMethodName = dokHandloweValidatorCodeFileMethodName,
                            PozycjeDokHanValidatorCodeFileId = pozycjeDokHanValidatorCodeFileId,
                            PozycjeDokHanValidatorCodeFileMethodName = pozycjeDokHanValidatorCodeFileMethodName,
                            DokHandloweOnAddedCodeFileId = dokHandloweOnAddedCodeFileId,
                            DokHandloweOnAddedCodeFileMethodName = dokHandloweOnAddedCodeFileMethodName,
                            DokHandloweOnZatwierdzonyCodeFileId = dokHandloweOnZatwierdzonyCodeFileId,
                            DokHandloweOnZatwierdzonyCodeFileMethodName = dokHandloweOnZatwierdzonyCodeFileMethodName,
                            DokHandloweAfterImportCodeFileId = dokHandloweAfterImportCodeFileId,
                            DokHandloweAfterImportCodeFileMethodName = dokHandloweAfterImportCodeFileMethodName,
                            DokHandloweUpdateFieldsCodeFileId = dokHandloweUpdateFieldsCodeFileId,
                            DokHandloweUpdateFieldsCodeFileMethodName = dokHandloweUpdateFieldsCodeFileMethodName,
                            DokHandloweUpdateFieldsType = dokHandloweUpdateFieldsType,
                            DokHandloweDefaultKontrahentGuid = dokHandloweDefaultKontrahentGuid,
                            DokHandloweCzyZawszeDefaultKontrahent = dokHandloweCzyZawszeDefaultKontrahent == "1" ? true : false,
                            DokHandloweKontrahentCodeFileId = dokHandloweKontrahentCodeFileId,
                            DokHandloweKontrahentCodeFileMethodName = dokHandloweKontrahentCodeFileMethodName,
                            DokHandloweAdresCodeFileId = dokHandloweAdresCodeFileId,
                            DokHandloweAdresCodeFileMethodName = dokHandloweAdresCodeFileMethodName,
                            DokHandloweCzyZakladacKontrahentaIndywidualnego = dokHandloweCzyZakladacKontrahentaIndywidualnego == "1" ? true : false,
                            DokHandloweCzyZakladacKontrahentaIndywidualnegoGdyFv = dokHandloweCzyZakladacKontrahentaIndywidualnegoGdyFv == "1" ? true : false,
                            DokHandloweCzyZakladacKontrahentaIndywidualnegoZawsze = dokHandloweCzyZakladacKontrahentaIndywidualnegoZawsze == "1" ? true : false,
                            DokHandloweCzyKontrIndywKodRownyNazwie = dokHandloweCzyKontrIndywKodRownyNazwie == "1" ? true : false,
                            DokHandloweCzyKontrAktualizuj = dokHandloweCzyKontrAktualizuj == "1" ? true : false,
                            DokHandloweCzyBlockAddVies = dokHandloweCzyBlockAddVies == "1" ? true : false,
                            DokHandloweEmailDomainsBlackList = dokHandloweEmailDomainsBlackList,
                            DokHandloweCzyZatwierdzoneAktualizuj = dokHandloweCzyZatwierdzoneAktualizuj == "1" ? true : false,
                            DokHandloweCzyPokrycieNiestandardowe = dokHandloweCzyPokrycieNiestandardowe == "1" ? true : false,
                            DokHandloweWooCommerceMetaDataNipKey = dokHandloweWooCommerceMetaDataNipKey,
                            DokHandloweRodzajCeny = dokHandloweRodzajCeny,
                            DokHandloweCzyImportStawkaVat = dokHandloweCzyImportStawkaVat == "1" ? true : false,
                            DokHandloweRodzajCenyNaPozycji = dokHandloweRodzajCenyNaPozycja,
                            DokHandloweCzyRabatKwotowy = dokHandloweCzyRabatKwotowy == "1" ? true : false,
                            DokHandloweRabatKwotowyNazwa = _dokHandloweRabatKwotowyNazwa,
                            DokHandloweCzyRabatKwotowyDostawa = dokHandloweCzyRabatKwotowyDostawa == "1" ? true : false,
                            DokHandloweRabatKod = dokHandloweRabatKod,
                            DokHandloweCzyNieWarDostTowar = dokHandloweCzyNieWarDostTowar == "1" ? true : false,
                            DokHandloweCzyNieAktualizuj = dokHandloweCzyNieAktualizuj == "1" ? true : false,
                            DokHandloweCzyMapowanieTowarow = dokHandloweCzyMapowanieTowarow == "1" ? true : false,
                            DokHandloweCzyRozbijProdukt = dokHandloweCzyRozbijProdukt == "1" ? true : false,
                            DokHandloweCzyRozbijProduktDefinicjaCeny = dokHandloweCzyRozbijProduktDefinicjaCeny,
                            DokHandloweCzyRozbijProduktRodzajCeny = dokHandloweCzyRozbijProduktRodzajCeny,
                            DokHandloweCzyPrzeliczJednGlowna = dokHandloweCzyPrzeliczJednGlowna == "1" ? true : false,
                            DokHandloweFeatureId = dokHandloweFeatureId,
                            DokHandloweFeatureNr = dokHandloweFeatureNr,
                            DokHandloweDostawaKod = dokHandloweDostawaKod,
                            DokHandloweSposobDodawaniaTowarow = dokHandloweSposobDodawaniaTowarow,
                            DokHandloweSposobParowaniaTowarow = dokHandloweSposobParowaniaTowarow,
                            DokHandloweCzyJednostkaPoKodzie = dokHandloweCzyJednostkaPoKodzie == "1" ? true : false,
                            DokHandloweBrakTowaruKod = dokHandloweBrakTowaruKod,
                            DokHandloweCzyHistoriaPlatnosci = dokHandloweCzyHistoriaPlatnosci == "1" ? true : false,
                            DokHandloweFeatureHistoriaPlatnosci = dokHandloweFeatureHistoriaPlatnosci,
                            DokHandloweFeatureTelefon = dokHandloweFeatureTelefon,
                            DokEwidencjaFeatureHistoriaPlatnosci = dokEwidencjaFeatureHistoriaPlatnosci,
                            PlatnoscFeatureExternalId = platnoscFeatureExternalId,
                            PozycjeDokHanFeatureId = pozycjeDokHanFeatureId,
                            PozycjeDokHanFeatureProductId = pozycjeDokHanFeatureProductId,
                            PozycjeDokHanFeatureVariantId = pozycjeDokHanFeatureVariantId,
                            PozycjeDokHanFeatureWarehouseId = pozycjeDokHanFeatureWarehouseId,
                            PozycjeDokHanFeatureProductSku = pozycjeDokHanFeatureProductSku,
                            PozycjeDokHanFeatureProductOrygSku = pozycjeDokHanFeatureProductOrygSku,
                            PozycjeDokHanFeatureAdditionalInformations = pozycjeDokHanFeatureAdditionalInformations,
                            PozycjeDokHanFeatureZoBaselinkStorage = pozycjeDokHanFeatureZoBaselinkStorage,
                            PozycjeDokHanCzyZawszeOpis = pozycjeDokHanCzyZawszeOpis == "1" ? true : false,
                            FvCzySync = fvCzySync == "1" ? true : false,
                            FvImportMode = fvImportMode,
                            FvSymbol = fvSymbol,
                            FvMagazyn = fvMagazyn,
                            FvStan = fvStan,
                            FvSymbolOss = fvSymbolOss,
                            FvSymbolWdt = fvSymbolWdt,
                            ParCzySync = parCzySync == "1" ? true : false,
                            ParImportMode = parImportMode,
                            ParSymbol = parSymbol,
                            ParMagazyn = parMagazyn,
                            ParStan = parStan,
                            ParSposobFiskalizacji = parSposobFiskalizacji,
                            ParSymbolDrukarkiFiskalnej = parSymbolDrukarkiFiskalnej,
                            FvPobierzOdDaty = fvPobierzOdDaty,
                            FvPobierzDoDaty = fvPobierzDoDaty,
                            FvPobierzDniWstecz = fvPobierzDniWstecz,
                            FvPobierzOdStrony = fvPobierzOdStrony,
                            FvCzyPozycjaDostawy = fvCzyPozycjaDostawy == "1" ? true : false,
                            FvCzyDodajTylkoGdyZo = fvCzyDodajTylkoGdyZo == "1" ? true : false,
                            FvCzyRelacjaDoZo = fvCzyRelacjaDoZo == "1" ? true : false,
                            FvCzyRelacjaDoZoTylkoZatw = fvCzyRelacjaDoZoTylkoZatw == "1" ? true : false,
                            FvCzyRelacjaDoZoSymbolNadrz = fvCzyRelacjaDoZoSymbolNadrz,
                            FvCzyImportOpis = fvCzyImportOpis == "1" ? true : false,
                            FvCzyNadpisywacOpis = fvCzyNadpisywacOpis == "1" ? true : false,
                            FvOpisTemplate = _fvOpisTemplate,
                            FvCzyImportNotatka = fvCzyImportNotatka == "1" ? true : false,
                            FvCzyNadpisywacNotatka = fvCzyNadpisywacNotatka == "1" ? true : false,
                            FvNotatkaTemplate = _fvNotatkaTemplate,
                            FvPrefixPozycjaDostawy = fvPrefixPozycjaDostawy,
                            FvCzyDokumentKompletacji = fvCzyDokumentKompletacji == "1" ? true : false,
                            FvSymbolDokumentuKompletacji = fvSymbolDokumentuKompletacji,
                            ZoCzySync = zoCzySync == "1" ? true : false,
                            ZoImportMode = zoImportMode,
                            ZoSymbol = zoSymbol,
                            ZoSymbolOss=zoSymbolOss,
                            ZoMagazyn = zoMagazyn,
                            ZoMagazynCodeFileId = zoMagazynCodeFileIdValue,
                            ZoMagazynCodeFileMethodName = zoMagazynCodeFileMethodName,
                            ZoStan = zoStan,
                            ZoStanZatwierdzonyGdyNieMaBrakTowaru = zoStanZatwierdzonyGdyNieMaBrakTowaru == "1" ? true : false,
                            ZoStanZatwierdzonyGdyJestPokrycie = zoStanZatwierdzonyGdyJestPokrycie == "1" ? true : false,
                            ZoStanZatwierdzonyTylkoWybraneStatusy = zoStanZatwierdzonyTylkoWybraneStatusy == "1" ? true : false,
                            ZoIsExportMode = zoIsExportMode == "1" ? true : false,
                            DefaultExportStatusId = defaultExportStatusId,
                            ZoPobierzOdDaty= zoPobierzOdDaty,
                            ZoPobierzDoDaty= zoPobierzDoDaty,
                            ZoPobierzDniWstecz = zoPobierzDniWstecz,
                            ZoPobierzNiepotwierdzone = zoPobierzNiepotwierdzone == "1" ? true : false,
                            ZoSetStatusErrorId = zoSetStatusErrorId,
                            ZoExtraFieldErrorId = zoExtraFieldErrorId,
                            ZoFeatureBaselinkerSrcId = zoFeatureBaselinkerSrcId,
                            ZoFeatureBaselinkerSrcName = zoFeatureBaselinkerSrcName,
                            ZoFeatureBaselinkerExternalId = zoFeatureBaselinkerExternalId,
                            ZoFeatureBaselinkerExtraField1 = zoFeatureBaselinkerExtraField1,
                            ZoFeatureBaselinkerExtraField2 = zoFeatureBaselinkerExtraField2,
                            ZoFeatureOryginalStatus = zoFeatureOryginalStatus,
                            ZoFeatureOryginalStatusName = zoFeatureOryginalStatusName,
                            ZoFeatureActualStatus = zoFeatureActualStatus,
                            ZoFeatureActualStatusName = zoFeatureActualStatusName,
                            ZoFeatureExportStatus = zoFeatureExportStatus,
                            ZoFeatureExportStatusName = zoFeatureExportStatusName,
                            ZoFeatureFinalStatusDateTime = zoFeatureFinalStatusDateTime,
                            ZoFeatureDeliveryMethod = zoFeatureDeliveryMethod,
                            ZoFeaturePaymentIsCod = zoFeaturePaymentIsCod,
                            ZoFeatureDeliveryPrice = zoFeatureDeliveryPrice,
                            ZoFeaturePaymentMethod = zoFeaturePaymentMethod,
                            ZoFeatureIsConfirmed = zoFeatureIsConfirmed,
                            ZoFeaturePaymentDone = zoFeaturePaymentDone,
                            ZoFeatureDeliveryPackageNr = zoFeatureDeliveryPackageNr,
                            ZoFeatureDeliveryPointId = zoFeatureDeliveryPointId,
                            ZoFeatureDeliveryPointInfo = zoFeatureDeliveryPointInfo,
                            ZoExtraFieldNumerId = zoExtraFieldNumerId,
                            ZoExtraFieldFvNumerId = zoExtraFieldFvNumerId,
                            ZoFeatureUserLogin = zoFeatureUserLogin,
                            ZoFeatureDeliveryName = zoFeatureDeliveryName,
                            ZoFeatureEmail = zoFeatureEmail,
                            ZoFeaturePhone = zoFeaturePhone,
                            ZoFeatureAddrDescCustomer = zoFeatureAddrDescCustomer,
                            ZoFeatureAddrDescDelivery = zoFeatureAddrDescDelivery,
                            ZoPhoneIsJoin= zoPhoneIsJoin == "1" ? true : false,
                            ZoFeatureWantInvoice = zoFeatureWantInvoice,
                            ZoFeatureIsImportant = zoFeatureIsImportant,
                            ZoInvoiceImportMode = zoInvoiceImportMode,
                            ZoFeatureUserComments = zoFeatureUserComments,
                            ZoFeatureAdminComments = zoFeatureAdminComments,
                            ZoFeatureExportAdminComments = zoFeatureExportAdminComments,
                            ZoFeatureExportPhone= zoFeatureExportPhone,
                            ZoFeatureExportPaymentDone= zoFeatureExportPaymentDone,
                            ZoFeatureIsToExport = zoFeatureIsToExport,
                            ZoFeatureUrl = zoFeatureUrl,
                            ZoFeatureOdbiorca = zoFeatureOdbiorca,
                            ZoFeaturePackageId = zoFeaturePackageId,
                            ZoFeatureCourierId = zoFeatureCourierId,
                            DefaultCourierId = defaultCourierId,
                            ZoCzyPozycjaDostawy = zoCzyPozycjaDostawy == "1" ? true : false,
                            ZoCzyRozbijPozycjaDostawy = zoCzyRozbijPozycjaDostawy == "1" ? true : false,
                            ZoCzyRozbijUslugaDostawy = zoCzyRozbijUslugaDostawy == "1" ? true : false,
                            ZoPozycjaDostawyObnizStawkeVat = zoPozycjaDostawyObnizStawkeVat,
                            ZoCzyDodajRabatDlaUjemnych = zoCzyDodajRabatDlaUjemnych == "1" ? true : false,
                            ZoFeatureRabatName = zoFeatureRabatName,
                            ZoIsAddLokalizacjaNaOdbiorcy = zoIsAddLokalizacjaNaOdbiorcy == "1" ? true : false,
                            ZoIsAlwaysAddNewLokalizacjaNaOdbiorcy = zoIsAlwaysAddNewLokalizacjaNaOdbiorcy == "1" ? true : false,
                            ZoIsSetOdbiorcaKontrahenta = zoIsSetOdbiorcaKontrahenta == "1" ? true : false,
                            ZoExportIsFromLokalizacjaFirst = zoExportIsFromLokalizacjaFirst == "1" ? true : false,
                            ZoExportIsImportAfter = zoExportIsImportAfter == "1" ? true : false,
                            ZoEksportCzyPominBufor = zoEksportCzyPominBufor == "1" ? true : false,
                            ZoCzyImportOpis = zoCzyImportOpis == "1" ? true : false,
                            ZoCzyNadpisywacOpis = zoCzyNadpisywacOpis == "1" ? true : false,
                            ZoOpisTemplate = _zoOpisTemplate,
                            ZoCzyImportNotatka = zoCzyImportNotatka == "1" ? true : false,
                            ZoCzyNadpisywacNotatka = zoCzyNadpisywacNotatka == "1" ? true : false,
                            ZoNotatkaTemplate = _zoNotatkaTemplate,
                            ZoCzyEksportFv = zoCzyEksportFv == "1" ? true : false,
                            ZoCzySyncZw = zoCzySyncZw == "1" ? true : false,
                            ZoCzySyncWz = zoCzySyncWz == "1" ? true : false,
                            ZoCzyZasoby = zoCzyZasoby == "1" ? true : false,
                            ZoCzySyncZwroty = zoCzySyncZwroty == "1" ? true : false,
                            ZoZwrotySymbol = zoZwrotySymbol,
                            ZoZwrotyStan = zoZwrotyStan,
                            ZoZwrotyFeatureId = zoZwrotyFeatureId,
                            ZoZwrotyFeatureOryginalStatus = zoZwrotyFeatureOryginalStatus,
                            ZoZwrotyFeatureOryginalStatusName = zoZwrotyFeatureOryginalStatusName,
                            ZoZwrotyFeatureActualStatus= zoZwrotyFeatureActualStatus,
                            ZoZwrotyFeatureActualStatusName = zoZwrotyFeatureActualStatusName,
                            ZoZwrotyPozycjaFeatureId = zoZwrotyPozycjaFeatureId,
                            ZasobySymbol = zasobySymbol,
                            ZasobyDokumentFeatureLastDate = zasobyDokumentFeatureLastDate,
                            ZasobyDokumentFeatureIsCompleted= zasobyDokumentFeatureIsCompleted,
                            ZasobyPozycjaFeatureCode = zasobyPozycjaFeatureCode,
                            ZasobyPozycjaFeatureTowarId = zasobyPozycjaFeatureTowarId,
                            ZasobyPozycjaFeatureTowarSku = zasobyPozycjaFeatureTowarSku,
                            ZasobyPozycjaFeatureTowarSku2 = zasobyPozycjaFeatureTowarSku2,
                            ZoEksportFvCzyRozpoznajSerieNum = zoEksportFvCzyRozpoznajSerieNum == "1" ? true : false,
                            ZoEksportFvCzyPominBufor = zoEksportFvCzyPominBufor == "1" ? true : false,
                            ZoEksportFvCzyBezIdZo = zoEksportFvCzyBezIdZo == "1" ? true : false,
                            ZoEksportFvSymbole = zoEksportFvSymbole,
                            ZoEksportFvTylkoKsef = zoEksportFvTylkoKsef == "1" ? true : false,
                            ZoEksportFvCzyWydruk = zoEksportFvCzyWydruk == "1" ? true : false,
                            ZoEksportFvCzyBezDodawaniaDokumentu = zoEksportFvCzyBezDodawaniaDokumentu == "1" ? true : false,
                            ZoEksportFvExtraFieldPdfId = zoEksportFvExtraFieldPdfId,
                            ZoEksportFvExtraFieldKorektaPdfId = zoEksportFvExtraFieldKorektaPdfId,
                            ZoEksportFvFeatureId = zoEksportFvFeatureId,
                            ZoEksportFvFeatureTylkoAdmin = zoEksportFvFeatureTylkoAdmin,
                            ZoEksportFvFeatureCzyPominac = zoEksportFvFeatureCzyPominac,
                            ZoEksportFvFeatureCzyWyslanoPdf = zoEksportFvFeatureCzyWyslanoPdf,
                            ZoEksportFvFeaturePaymentDate= zoEksportFvFeaturePaymentDate,
                            ZoEksportFvPrintParamOryginal = zoEksportFvPrintParamOryginal == "1" ? true : false,
                            ZoEksportFvPrintParamDuplikat = zoEksportFvPrintParamDuplikat == "1" ? true : false,
                            ZoEksportFvPrintParamKopie = zoEksportFvPrintParamKopie,
                            ZoEksportFvPrintParamRabat = zoEksportFvPrintParamRabat == "1" ? true : false,
                            ZoEksportFvPrintParamWgCen = zoEksportFvPrintParamWgCen == "1" ? true : false,
                            ZoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy = zoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy == "1" ? true : false,
                            ZwSymbol = zwSymbol,
                            ZwMagazynZrodlowy = zwMagazynZrodlowy,
                            ZwUstawOdbiorce = zwUstawOdbiorce == "1" ? true : false,
                            ZwTowarLogistycznyKod = zwTowarLogistycznyKod,
                            WzSymbol = wzSymbol,
                            MmSymbol = mmSymbol,
                            WzMagazyn = wzMagazyn,
                            WzFeatureKolejnoscDostawy = wzFeatureKolejnoscDostawy,
                            WzFeaturePojazd = wzFeaturePojazd,
                            WzFeatureNrTransportu = wzFeatureNrTransportu,
                            WzPozycjaFeatureIloscLogistyczna = wzPozycjaFeatureIloscLogistyczna,
                            WzImportTylkoPokrycie= wzImportTylkoPokrycie == "1" ? true : false,
                            ConfigExportFvTemplates = configExportFvTemplates,
                            ConfigFeatureDefaultValues = configFeatureDefaultValues,
                            ConfigSerieDocumentSymbolsHandel = configSerieDocumentSymbolsHandel,
                            ConfigSerieDocumentSymbolsEwidencja = configSerieDocumentSymbolsEwidencja,
                            ConfigBaselinkerWarehouses = configBaselinkerWarehouses,
                            ConfigBaselinkerPriceGroups = configBaselinkerPriceGroups,
                            ConfigOrderStatuses = configOrderStatuses,
                            ConfigReturnStatuses = configReturnStatuses,
                            ConfigOrderStatusesExport = configOrderStatusesExport,
                            ConfigOrderStatusRules = configOrderStatusRules,
                            ConfigOrderSources = configOrderSources,
                            ConfigDeliveryVatUslugi = configDeliveryVatUslugi,
                            ConfigBaselinkerImportOrderStatusesFv = configBaselinkerImportOrderStatusesFv?.Cast<ConfigBaselinkerImportOrderStatusFv>().ToList(),
                            ConfigBaselinkerImportOrderStatusesPar = configBaselinkerImportOrderStatusesPar?.Cast<ConfigBaselinkerImportOrderStatusPar>().ToList(),
                            ConfigBaselinkerIntegrationConfigurationsFv = configBaselinkerIntegrationConfigurationsFv?.Cast<ConfigBaselinkerIntegrationConfigurationFv>().ToList(),
                            ConfigBaselinkerIntegrationConfigurationsZo = configBaselinkerIntegrationConfigurationsZo?.Cast<Config.ConfigBaselinkerIntegrationConfigurationZo>().ToList(),
                            SposobyZaplatyPaymentNew = sposobyZaplatyPaymentNew,
                            EwiFeatureId = ewiFeatureId,
                            EwiDefaultKontrahentGuid = ewiDefaultKontrahentGuid,
                            EwiCzyScalacPozycjeWgVat = ewiCzyScalacPozycjeWgVat == "1" ? true : false,
                            EwiZoSymbolKraj = ewiZoSymbolKraj,
                            EwiFvSymbolKraj = ewiFvSymbolKraj,
                            EwiFvSymbolKrajKorekta = ewiFvSymbolKrajKorekta,
                            EwiFvSymbolUe = ewiFvSymbolUe,
                            EwiFvSymbolUeKorekta = ewiFvSymbolUeKorekta,
                            EwiFvSymbolPozaUe = ewiFvSymbolPozaUe,
                            EwiFvSymbolPozaUeKorekta = ewiFvSymbolPozaUeKorekta,
                            EwiFvSymbolOss = ewiFvSymbolOss,
                            EwiFvSymbolOssKorekta = ewiFvSymbolOssKorekta,
                            EwiParSymbolKraj = ewiParSymbolKraj,
                            EwiParSymbolPozaUe = ewiParSymbolPozaUe,
                            EwiParSymbolOss = ewiParSymbolOss,
                            EwiPozycjaDostawyRodzaj = ewiPozycjaDostawyRodzaj,
                            SposobyZaplatyCzySync = sposobyZaplatyCzySync == "1" ? true : false,
                            SposobyZaplatyCodeFileId = sposobyZaplatyCodeFileIdValue,
                            SposobyZaplatyCodeFileMethodName = sposobyZaplatyCodeFileMethodName,
                            SposobyZaplatyFeatureId = sposobyZaplatyFeatureId,
                            SposobyZaplatyFeatureDostawaId = sposobyZaplatyFeatureDostawaId,
                            SposobyZaplatyFeatureWaluta = sposobyZaplatyFeatureWaluta,
                            SposobyZaplatyFeatureSource = sposobyZaplatyFeatureSource,
                            SposobyZaplatyDefaultNazwa = sposobyZaplatyDefaultNazwa,
                            KontrahenciCzySyncImport = kontrahenciCzySyncImport == "1" ? true : false,
                            KontrahenciCzySyncExport = kontrahenciCzySyncExport == "1" ? true : false,
                            KontrahenciCzySyncId = kontrahenciCzySyncId == "1" ? true : false,
                            KontrahenciExportOdDaty = kontrahenciExportOdDaty,
                            KontrahenciExportFeatures = kontrahenciExportFeatures,
                            KontrahenciImportSposobParowania = kontrahenciImportSposobParowania,
                            KontrahenciFeatureId = kontrahenciFeatureId,
                            KontrahenciFeatureExternalId = kontrahenciFeatureExternalId,
                            KontrahenciFeatureCreditLimit = kontrahenciFeatureCreditLimit,
                            ZoImportAddFvSymbolFeatureName = zoImportAddFvSymbolFeatureName,
                            ZoImportAddFvSymbolNip = zoImportAddFvSymbolNip,
                            ZoImportAddFvSymbolBezNip = zoImportAddFvSymbolBezNip,
                            ZoImportAddFvSymbolBezFvNip = zoImportAddFvSymbolBezFvNip,
                            ZoImportAddFvSymbolBezFvBezNip = zoImportAddFvSymbolBezFvBezNip,
                            ZoImportAddFvSymbolOss = zoImportAddFvSymbolOss,
                            ZoImportAddFvSymbolWdt = zoImportAddFvSymbolWdt,
                            ZoImportAddFvSymbolFvEksportowa = zoImportAddFvSymbolFvEksportowa,
                            ZoImportAddFvStan = zoImportAddFvStan,
                            ZoImportAddFvFeatureOznaczDoFiskalizacji = zoImportAddFvFeatureOznaczDoFiskalizacji,
                            ZoImportAddFvOpoznienie = zoImportAddFvOpoznienie
                        });

                    }
                }
                // The second pass runs once every account has been built and only when a document
                // was parsed. It sets the ConfigAccount back-reference on child objects, which
                // could not be set while their readers ran because the owning account did not yet
                // exist.
                foreach (var item in result)
                {
                    // Each loop assigns the owning account to every child, replacing any
                    // ConfigAccount the reader may have set. Each loop also requires its list to
                    // be non-null.
                    foreach (var status in item.ConfigOrderStatuses)
                    {
                        status.ConfigAccount = item;
                    }
                    // Return statuses are linked the same way. The list comes from
                    // Config.ConfigReturnStatus rather than from the unqualified readers.
                    foreach (var status in item.ConfigReturnStatuses)
                    {
                        status.ConfigAccount = item;
                    }
                    // Export statuses are linked separately from import statuses, because they are
                    // separate lists.
                    foreach (var status in item.ConfigOrderStatusesExport)
                    {
                        status.ConfigAccount = item;
                    }
                    // Order status rules are linked to the account in the same way.
                    foreach (var status in item.ConfigOrderStatusRules)
                    {
                        status.ConfigAccount = item;
                    }
                    // Order sources are linked to the account in the same way.
                    foreach (var status in item.ConfigOrderSources)
                    {
                        status.ConfigAccount = item;
                    }
                    // These lists come from the Cast<T>() calls in the initializer.
                    foreach (var status in item.ConfigBaselinkerImportOrderStatusesFv)
                    {
                        // Fv import statuses are typed as ConfigBaselinkerImportOrderStatusFv, so
                        // the ConfigAccount set here is the one on that type.
                        status.ConfigAccount = item;
                    }
                    foreach (var status in item.ConfigBaselinkerImportOrderStatusesPar)
                    {
                        // Par import statuses are linked in the same way. The Fv and Zo
                        // integration configurations cast alongside them get no back-reference in
                        // this pass.
                        status.ConfigAccount = item;
                    }
                    foreach (var extraField in item.ConfigExtraFieldFeatureSyncs)
                    {
                        // Each main extra-field sync is linked to its account. If the reader
                        // returned null, the ?. in the initializer left this property null.
                        extraField.ConfigAccount = item;
                    }
                    foreach (var cechaDef in item.ConfigExtraFieldFeatureSyncsZo)
                    {
                        // The Zo extra-field syncs, cast to ConfigExtraFieldFeatureSyncZo, are
                        // linked separately from the main list.
                        cechaDef.ConfigAccount = item;
                    }
                    foreach (var template in item.ConfigExportFvTemplates)
                    {
                        // Fv export templates are linked to the account. Feature default values
                        // and serie symbols, read alongside them, are not linked here.
                        template.ConfigAccount = item;
                    }
                    foreach (var sposobZaplaty in item.SposobyZaplatyPaymentNew)
                    {
                        // Payment methods are linked last, which completes the back-references
                        // this method sets.
                        sposobZaplaty.ConfigAccount = item;
                    }
                }
            }

            // The list follows document order of the Account elements and is empty when no
            // document was parsed or no Account matched.
            return result;
        }
    }
}
