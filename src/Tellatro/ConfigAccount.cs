/*
 * Holds one account's sync settings as public mutable properties: strings, flags, numbers, enums,
 * dates and mapping lists. It also keeps a little runtime state: the request counter and
 * last-pause stamp used for API throttling, and a bearer token fetched through
 * ApiRequestSenderPridarexB2B. Two small helpers derive values from the settings. getPobierzOdDaty
 * picks the start date of a document download. The *DictName properties resolve a goods feature
 * name to its dictionary through the Session's feature definitions. Session is set by the
 * constructor and must stay a live session for those lookups, and every list property starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Handel;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using telverio.EcommerceSync.UI.Models.Responses.Allegro;
using telverio.EcommerceSync.UI.Models.Responses.Ebay;
using telverio.EcommerceSync.UI.Models.Transforms;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Settings of one connected e-commerce account. Every property is the element of the same
    /// name under the account's Account node (see GetFromXmlFile).
    /// </summary>
    public partial class ConfigAccount
    {
        /// <summary>
        /// Default text for documents made from e-commerce orders; the {NumerZamowienia} token is
        /// stored literally, and nothing in this class substitutes it.
        /// </summary>
        public const string defaultFvOpisNotatkaTemplate = "Dokument do zamówienia e-commerce {NumerZamowienia}";
        /// <summary>
        /// Counterpart of the Fv default for Zo documents, with the same literal {NumerZamowienia}
        /// token.
        /// </summary>
        public const string defaultZoOpisNotatkaTemplate = "Zamówienie e-commerce {NumerZamowienia}";

        /// <summary>
        /// Only the session is set here. Every other setting keeps its default until assigned,
        /// while RequestLastSleep and the list properties get their values from initializers at
        /// construction.
        /// </summary>
        public ConfigAccount(Session session)
        {
            // getDictName reads feature definitions through this session, so the dictionary-name
            // properties depend on it.
            Session = session;
        }

        /// <summary>The session the account was loaded in; a sync binds it to the session it works in.</summary>
        public Session Session { get; set; }

        /// <summary>
        /// Ignores the context and returns null, with no effect on the account.
        /// </summary>
        public object OnCommitting(Context cx) => null;

        /// <summary>
        /// Like OnCommitting, does nothing and returns null whatever context it gets.
        /// </summary>
        public object OnCommitted(Context cx) => null;

        /// <summary>Requests sent since the last limit pause (see ApiResponse.HandleRequestLimit).</summary>
        public int RequestCounter { get; set; }

        /// <summary>
        /// Moment of the last limit pause, in local time. The initializer stamps it at
        /// construction, so the first interval runs from when the account object was created, not
        /// from its first request. The private setter leaves ClearRequestLimit as the way to move
        /// it from outside.
        /// </summary>
        public DateTime RequestLastSleep { get; private set; } = DateTime.Now;

        /// <summary>
        /// Starts a new limit interval by zeroing RequestCounter and stamping RequestLastSleep with
        /// the current local time. The two change together, so the counter always counts requests
        /// since that stamp. A second call in a row only moves the stamp forward.
        /// </summary>
        public void ClearRequestLimit()
        {
            RequestCounter = 0;
            RequestLastSleep = DateTime.Now;
        }

        /// <summary>The Pridarex B2B bearer token, fetched with the client id and secret.</summary>
        public string ApiAccessTokenByClientIdAndSecret { get; private set; }

        /// <summary>
        /// Passes the whole account to ApiRequestSenderPridarexB2B.GetAccessToken, parses the reply
        /// as a JSON object and stores its access_token. If the reply is not valid JSON,
        /// JObject.Parse throws before the assignment, so the previous token stays in place.
        /// </summary>
        public void UpdateApiAccessTokenByClientIdAndSecret()
        {
            // A missing access_token key gives a null token, and the explicit string cast turns
            // that into null rather than throwing. An object or array value there would make the
            // cast throw.
            ApiAccessTokenByClientIdAndSecret = (string)JObject.Parse(ApiRequestSenderPridarexB2B.GetAccessToken(this))["access_token"];
        }

        /// <summary>Start date of a document download: the days back when set, else the stored date.</summary>
        public Date getPobierzOdDaty(ResponseDocumentGetListDocumentType documentType)
        {
            // Order, Normal and Offer use the Zo settings; any other document type value falls
            // back to the Fv settings.
            bool isZo = documentType is ResponseDocumentGetListDocumentType.Order or ResponseDocumentGetListDocumentType.Normal or ResponseDocumentGetListDocumentType.Offer;
            // Worked example: documentType Order with ZoPobierzDniWstecz 7 gives dniWstecz 7,
            // while a type outside the three reads FvPobierzDniWstecz instead.
            int dniWstecz = isZo ? ZoPobierzDniWstecz : FvPobierzDniWstecz;
            // A positive day count wins: 7 returns today minus seven days and ignores the stored
            // date. Zero or a negative count returns the stored date of the same side unchanged,
            // whatever it holds.
            return dniWstecz > 0 ? Date.Today.AddDays(-dniWstecz) : (isZo ? ZoPobierzOdDaty : FvPobierzOdDaty);
        }

        /// <summary>Dictionary behind the category feature of goods (its definition's dictionary, else the feature name).</summary>
        public string TowaryFeatureCategoryDictName => getDictName(TowaryFeatureCategory);

        /// <summary>
        /// Same resolution as TowaryFeatureCategoryDictName, applied to TowaryFeatureProducer.
        /// </summary>
        public string TowaryFeatureProducerDictName => getDictName(TowaryFeatureProducer);

        /// <summary>
        /// Maps a goods feature name to the dictionary its values come from. A feature whose
        /// definition names dictionary D returns D. A feature with no definition, or with a null or
        /// empty Dictionary, returns the feature name itself.
        /// </summary>
        private string getDictName(string featureName)
        {
            // Looks the definition up under the Towary table in this account's Session; the ?. on
            // the next line covers a lookup that yields no definition.
            FeatureDefinition definition = BusinessModule.GetInstance(Session).FeatureDefs["Towary", featureName];
            return string.IsNullOrEmpty(definition?.Dictionary) ? featureName : definition.Dictionary;
        }

        /// <summary>
        /// Starts empty like every list here, so a fresh account can be iterated without a null
        /// check.
        /// </summary>
        public List<ConfigBaselinkerSerieDocumentSymbols> ConfigBaselinkerSerieDocumentsSymbols { get; set; } = new List<ConfigBaselinkerSerieDocumentSymbols>();

        /// <summary>
        /// Plain settings follow. Each holds its type's default until assigned: null for strings
        /// and objects, false, 0, or an enum's zero value.
        /// </summary>
        public string Name { get; set; }
        public EcommerceType Type { get; set; }
        public bool IsActive { get; set; }
        public bool IsSimpleMode { get; set; }
        public bool IsSandbox { get; set; }
        public string ApiEntryPoint { get; set; }
        public string ApiAuthEntryPoint { get; set; }
        public string DefaultFeaturesPrefix { get; set; }
        public string DefaultFeaturesSuffix { get; set; }
        public string ApiAdminDirectory { get; set; }
        public string ApiToken { get; set; }
        public string ApiClientId { get; set; }
        public string ApiClientSecret { get; set; }
        public string ApiRuName { get; set; }
        public string ApiSignInUrl { get; set; }
        /// <summary>
        /// The three token objects are kept whole, one per flow, and stay null until assigned.
        /// </summary>
        public ResponseApiloAccessTokenGet ApiAccessTokenOAuth2 { get; set; }
        public ResponseAllegroAccessToken ApiAccessTokenOAuthAllegro { get; set; }
        public ResponseEbayAccessToken ApiAccessTokenOAuthEbay { get; set; }
        public bool BaselinkerIsProductNewApi { get; set; }
        public string ProductsInventoryId { get; set; }
        public string ProductsStorageId { get; set; }
        public int ApiLimit { get; set; }
        public ApiLimitExceededHandler ApiLimitExceededHandler { get; set; }
        public int ApiLimitExceededDelaySeconds { get; set; }
        public int ApiEveryRequestDelayMilliseconds { get; set; }
        public string LanguageLocaleId { get; set; }
        public string MagentoAttributeSetId { get; set; }
        public bool IsPresta8 { get; set; }
        public string TowarKodPrefiks { get; set; }
        public string TowarKodSufiks { get; set; }
        public bool IsGlobalFeatures { get; set; }
        /// <summary>
        /// The three Global settings are strings, separate from the Date-typed FvPobierzOdDaty and
        /// ZoPobierzOdDaty; getPobierzOdDaty consults neither them nor IsGlobalFeatures.
        /// </summary>
        public string GlobalFvFeaturePobierzOdDaty { get; set; }
        public string GlobalZoFeaturePobierzOdDaty { get; set; }
        public string GlobalKontrahenciFeatureExportOdDaty { get; set; }
        public bool TowaryCzySyncExport { get; set; }
        public bool TowaryCzySyncExportCena { get; set; }
        public bool TowaryCzySyncExportStVat { get; set; }
        public bool TowaryCzySyncExportZdjecia { get; set; }
        public bool TowaryCzySyncExportDescription { get; set; }
        public bool TowaryCzySyncExportIlosc { get; set; }
        public bool TowaryCzySyncExportLokalizacja { get; set; }
        public bool TowaryCzySyncExportWeight { get; set; }
        public bool TowaryCzySyncExportDimensions { get; set; }
        public bool TowaryCzySyncExportCategory { get; set; }
        public bool TowaryCzySyncExportProducer { get; set; }
        public bool TowaryCzySyncExportExtraFields { get; set; }
        public bool TowaryCzySyncExportEan { get; set; }
        public bool TowaryCzySyncExportNazwa { get; set; }
        public bool TowaryCzySyncExportSku { get; set; }
        public bool TowaryCzySyncExportZaznaczone { get; set; }
        public bool TowaryCzySyncExportZmienione { get; set; }
        public string TowarySyncExportZmienioneSymbole { get; set; }
        public int TowarySyncExportZmienioneDniWstecz { get; set; }
        public string TowarySyncExportGuidNadrzednego { get; set; }
        public bool TowarySyncExportUslugiJakoZestawy { get; set; }
        public string TowaryExportFeatures { get; set; }
        public string TowaryEanMetaDataKey { get; set; }
        public bool TowaryCzySyncImport { get; set; }
        public bool TowaryCzySyncImportCena { get; set; }
        public bool TowaryCzySyncImportStVat { get; set; }
        public bool TowaryCzySyncImportZdjecia { get; set; }
        public bool TowaryCzySyncImportDescription { get; set; }
        public bool TowaryCzySyncImportIlosc { get; set; }
        public bool TowaryCzySyncImportLokalizacja { get; set; }
        public bool TowaryCzySyncImportWeight { get; set; }
        public bool TowaryCzySyncImportDimensions { get; set; }
        public bool TowaryCzySyncImportCategory { get; set; }
        public bool TowaryCzySyncImportProducer { get; set; }
        public bool TowaryCzySyncImportExtraFields { get; set; }
        public bool TowaryCzySyncImportEan { get; set; }
        public bool TowaryCzySyncImportNazwa { get; set; }
        public bool TowaryCzyScalNazweWariantu { get; set; }
        public bool TowaryCzySyncImportSku { get; set; }
        public bool TowaryCzySyncImportWarKon { get; set; }
        public bool TowaryCzySyncImportPrzeliczniki { get; set; }
        public SposobParowaniaTowarow TowaryImportSposobParowania { get; set; }
        public bool TowaryCzySyncAllegroOffers { get; set; }
        public string TowaryFeatureAllegroOffersIds { get; set; }
        public string TowaryFeatureAllegroResponsibleProducerId { get; set; }
        public string TowaryFeatureAllegroResponsiblePersonId { get; set; }
        public string TowaryFeatureAllegroSafetyInformationType { get; set; }
        public string TowaryFeatureAllegroSafetyInformationDescription { get; set; }
        public string TowaryFeatureAllegroShippingRateId { get; set; }
        public string TowaryFeatureAllegroImpliedWarrantyId { get; set; }
        public string TowaryFeatureAllegroReturnPolicyId { get; set; }
        public string TowaryFeatureAdditionalDeliveryTimes { get; set; }
        public string TowaryFeatureDeliveryInStock { get; set; }
        public string TowaryFeatureDeliveryOutStock { get; set; }
        public string TowaryFeatureOutOfStock { get; set; }
        public string TowaryFeatureAvailableNow { get; set; }
        public string TowaryFeatureAvailableLater { get; set; }
        public string TowaryFeatureAvailableDate { get; set; }
        public string TowaryDefinicjaCeny { get; set; }
        public string TowaryDefinicjaCenyZakupu { get; set; }
        public TowaryRodzajCeny TowaryRodzajCeny { get; set; }
        public TowaryRodzajCeny TowaryRodzajCenyZakupu { get; set; }
        public bool TowaryCzyExportDefaultPriceGroup { get; set; }
        public TowaryPhotosMode TowaryPhotosMode { get; set; }
        public TowaryPhotosBase64Mode TowaryPhotosBase64Mode { get; set; }
        public string TowaryPhotosBasePrefixName { get; set; }
        public Soneta.Business.Db.SubTypeType TowaryPhotosBaseSubType { get; set; }
        public string TowaryPhotosFeatureId { get; set; }
        public string TowaryFeatureDescription { get; set; }
        public string TowaryFeatureIsActive { get; set; }
        public string TowaryFeatureSynchrWarDost { get; set; }
        public string TowaryFeatureId { get; set; }
        public string TowaryFeatureSku { get; set; }
        public string TowaryFeaturePhotosUrls { get; set; }
        public string TowaryFeatureIloscDostepna { get; set; }
        public string TowaryFeatureIloscExport { get; set; }
        public int TowaryMasowyEksportPaczka { get; set; }
        public bool TowaryCzyExportDefaultWarehouse { get; set; }
        public bool TowaryCzyExportWszystkieMagazyny { get; set; }
        public string TowaryFeatureIloscImport { get; set; }
        public string TowaryFeatureRezerwacjaImport { get; set; }
        public string TowaryFeatureSynchrWarKon { get; set; }
        public string TowaryFeatureWeight { get; set; }
        public string TowaryFeatureHeight { get; set; }
        public string TowaryFeatureWidth { get; set; }
        public string TowaryFeatureLength { get; set; }
        /// <summary>
        /// Name of the goods feature holding the category; TowaryFeatureCategoryDictName resolves
        /// it to its definition's dictionary or, failing that, returns this same name.
        /// </summary>
        public string TowaryFeatureCategory { get; set; }
        /// <summary>
        /// Name of the goods feature holding the producer, resolved the same way by
        /// TowaryFeatureProducerDictName.
        /// </summary>
        public string TowaryFeatureProducer { get; set; }
        public string TowaryFeatureWarehouseLocation { get; set; }
        public string TowaryFeatureIsImportedAsVariant { get; set; }
        public string TowaryFeatureIsBundle { get; set; }
        public string TowaryCategoryDictItemFeatureId { get; set; }
        public string TowaryProducerDictItemFeatureId { get; set; }
        public string TowaryParametersFeaturePrefix { get; set; }
        public string TowaryFeatureParametersJson { get; set; }
        public string CategoryRootId { get; set; }
        public string WariantyFeatureId { get; set; }
        public string WariantyFeatureProductName { get; set; }
        public string WariantyFeatureName { get; set; }
        public string WariantyFeatureOption1 { get; set; }
        public string WariantyFeatureOption2 { get; set; }
        public string WariantyFeatureOptionValue1 { get; set; }
        public string WariantyFeatureOptionValue2 { get; set; }
        public string DefinicjeStawekVatFeatureId { get; set; }
        public string DefinicjeStawekVatDefaultKod { get; set; }
        /// <summary>
        /// Goods-side extra-field mappings; ConfigExtraFieldFeatureSync.GetFromXmlFile builds
        /// base-class items for suffix "". The Config. prefix resolves to the Tellatro.Config
        /// namespace relative to this class's namespace.
        /// </summary>
        public List<Config.ConfigExtraFieldFeatureSync> ConfigExtraFieldFeatureSyncs { get; set; } = new List<Config.ConfigExtraFieldFeatureSync>();
        /// <summary>
        /// Mappings typed as the Zo subclass, which GetFromXmlFile builds for suffix "Zo". Since
        /// that class derives from the base, a Zo item would also fit the list above; only this
        /// list's type keeps the two kinds apart.
        /// </summary>
        public List<Config.ConfigExtraFieldFeatureSyncZo> ConfigExtraFieldFeatureSyncsZo { get; set; } = new List<Config.ConfigExtraFieldFeatureSyncZo>();
        public bool DokHandloweCzyDodajBezBledow { get; set; }
        public bool DokHandloweCzyNieAktualizujOdDatyGdyBlad { get; set; }
        /// <summary>
        /// Each CodeFileId int in this block goes with the CodeFileMethodName string of the same
        /// stem. The id is 0 and the name null until set.
        /// </summary>
        public int DokHandloweDataCodeFileId { get; set; }
        public string DokHandloweDataCodeFileMethodName { get; set; }
        public int DokHandloweDataOperacjiCodeFileId { get; set; }
        public string DokHandloweDataOperacjiCodeFileMethodName { get; set; }
        public int DokHandloweValidatorCodeFileId { get; set; }
        public string DokHandloweValidatorCodeFileMethodName { get; set; }
        public int PozycjeDokHanValidatorCodeFileId { get; set; }
        public string PozycjeDokHanValidatorCodeFileMethodName { get; set; }
        public int DokHandloweOnAddedCodeFileId { get; set; }
        public string DokHandloweOnAddedCodeFileMethodName { get; set; }
        public int DokHandloweOnZatwierdzonyCodeFileId { get; set; }
        public string DokHandloweOnZatwierdzonyCodeFileMethodName { get; set; }
        public int DokHandloweAfterImportCodeFileId { get; set; }
        public string DokHandloweAfterImportCodeFileMethodName { get; set; }
        public int DokHandloweUpdateFieldsCodeFileId { get; set; }
        public string DokHandloweUpdateFieldsCodeFileMethodName { get; set; }
        public UpdateFieldsType DokHandloweUpdateFieldsType { get; set; }
        public string DokHandloweDefaultKontrahentGuid { get; set; }
        public bool DokHandloweCzyZawszeDefaultKontrahent { get; set; }
        public int DokHandloweKontrahentCodeFileId { get; set; }
        public string DokHandloweKontrahentCodeFileMethodName { get; set; }
        public int DokHandloweAdresCodeFileId { get; set; }
        public string DokHandloweAdresCodeFileMethodName { get; set; }
        public bool DokHandloweCzyZakladacKontrahentaIndywidualnego { get; set; }
        public bool DokHandloweCzyZakladacKontrahentaIndywidualnegoGdyFv { get; set; }
        public bool DokHandloweCzyZakladacKontrahentaIndywidualnegoZawsze { get; set; }
        public bool DokHandloweCzyKontrIndywKodRownyNazwie { get; set; }
        public bool DokHandloweCzyKontrAktualizuj { get; set; }
        public bool DokHandloweCzyBlockAddVies { get; set; }
        public string DokHandloweEmailDomainsBlackList { get; set; }
        public bool DokHandloweCzyZatwierdzoneAktualizuj { get; set; }
        public bool DokHandloweCzyPokrycieNiestandardowe { get; set; }
        public string DokHandloweWooCommerceMetaDataNipKey { get; set; }
        public TowaryRodzajCeny DokHandloweRodzajCeny { get; set; }
        public bool DokHandloweCzyImportStawkaVat { get; set; }
        public RodzajCenyNaPozycji DokHandloweRodzajCenyNaPozycji { get; set; }
        public bool DokHandloweCzyRabatKwotowy { get; set; }
        public string DokHandloweRabatKwotowyNazwa { get; set; }
        public bool DokHandloweCzyRabatKwotowyDostawa { get; set; }
        public string DokHandloweRabatKod { get; set; }
        public bool DokHandloweCzyNieWarDostTowar { get; set; }
        public bool DokHandloweCzyNieAktualizuj { get; set; }
        public bool DokHandloweCzyMapowanieTowarow { get; set; }
        public bool DokHandloweCzyRozbijProdukt { get; set; }
        public string DokHandloweCzyRozbijProduktDefinicjaCeny { get; set; }
        public TowaryRodzajCeny DokHandloweCzyRozbijProduktRodzajCeny { get; set; }
        public bool DokHandloweCzyPrzeliczJednGlowna { get; set; }
        public string DokHandloweFeatureId { get; set; }
        public string DokHandloweFeatureNr { get; set; }
        public string DokHandloweDostawaKod { get; set; }
        public SposobDodawaniaTowarow DokHandloweSposobDodawaniaTowarow { get; set; }
        public SposobParowaniaTowarow DokHandloweSposobParowaniaTowarow { get; set; }
        public bool DokHandloweCzyJednostkaPoKodzie { get; set; }
        public string DokHandloweBrakTowaruKod { get; set; }
        public bool DokHandloweCzyHistoriaPlatnosci { get; set; }
        public string DokHandloweFeatureHistoriaPlatnosci { get; set; }
        public string DokHandloweFeatureTelefon { get; set; }
        public string DokEwidencjaFeatureHistoriaPlatnosci { get; set; }
        public string PlatnoscFeatureExternalId { get; set; }
        public string PozycjeDokHanFeatureId { get; set; }
        public string PozycjeDokHanFeatureProductId { get; set; }
        public string PozycjeDokHanFeatureVariantId { get; set; }
        public string PozycjeDokHanFeatureWarehouseId { get; set; }
        public string PozycjeDokHanFeatureProductSku { get; set; }
        public string PozycjeDokHanFeatureProductOrygSku { get; set; }
        public string PozycjeDokHanFeatureAdditionalInformations { get; set; }
        public string PozycjeDokHanFeatureZoBaselinkStorage { get; set; }
        public bool PozycjeDokHanCzyZawszeOpis { get; set; }
        public bool FvCzySync { get; set; }
        public DokHandloweImportMode FvImportMode { get; set; }
        public string FvSymbol { get; set; }
        public string FvMagazyn { get; set; }
        public StanDokumentuHandlowego FvStan { get; set; }
        public string FvSymbolOss { get; set; }
        public string FvSymbolWdt { get; set; }
        public bool ParCzySync { get; set; }
        public DokHandloweImportMode ParImportMode { get; set; }
        public string ParSymbol { get; set; }
        public string ParMagazyn { get; set; }
        public StanDokumentuHandlowego ParStan { get; set; }
        public SposobFiskalizacji ParSposobFiskalizacji { get; set; }
        public string ParSymbolDrukarkiFiskalnej { get; set; }
        /// <summary>
        /// Stored start date for downloads of document types outside Order, Normal and Offer;
        /// getPobierzOdDaty returns it only when FvPobierzDniWstecz is zero or negative.
        /// </summary>
        public Date FvPobierzOdDaty { get; set; }
        /// <summary>
        /// getPobierzOdDaty computes only a start date, and this end date takes no part in that
        /// calculation.
        /// </summary>
        public Date FvPobierzDoDaty { get; set; }
        /// <summary>
        /// A positive value overrides FvPobierzOdDaty: 30 makes getPobierzOdDaty return today minus
        /// 30 days.
        /// </summary>
        public int FvPobierzDniWstecz { get; set; }
        public int FvPobierzOdStrony { get; set; }
        public bool FvCzyPozycjaDostawy { get; set; }
        public bool FvCzyDodajTylkoGdyZo { get; set; }
        public bool FvCzyRelacjaDoZo { get; set; }
        public bool FvCzyRelacjaDoZoTylkoZatw { get; set; }
        public string FvCzyRelacjaDoZoSymbolNadrz { get; set; }
        public bool FvCzyImportOpis { get; set; }
        public bool FvCzyNadpisywacOpis { get; set; }
        public string FvOpisTemplate { get; set; }
        public bool FvCzyImportNotatka { get; set; }
        public bool FvCzyNadpisywacNotatka { get; set; }
        public string FvNotatkaTemplate { get; set; }
        public string FvPrefixPozycjaDostawy { get; set; }
        public bool FvCzyDokumentKompletacji { get; set; }
        public string FvSymbolDokumentuKompletacji { get; set; }
        public bool ZoCzySync { get; set; }
        public DokHandloweImportMode ZoImportMode { get; set; }
        public string ZoSymbol { get; set; }
        public string ZoSymbolOss { get; set; }
        public string ZoMagazyn { get; set; }
        public int ZoMagazynCodeFileId { get; set; }
        public string ZoMagazynCodeFileMethodName { get; set; }
        public StanDokumentuHandlowego ZoStan { get; set; }
        public bool ZoStanZatwierdzonyGdyNieMaBrakTowaru { get; set; }
        public bool ZoStanZatwierdzonyGdyJestPokrycie { get; set; }
        public bool ZoStanZatwierdzonyTylkoWybraneStatusy { get; set; }
        public bool ZoIsExportMode { get; set; }
        public string DefaultExportStatusId { get; set; }
        /// <summary>
        /// Stored start date for Order, Normal and Offer downloads; used only while
        /// ZoPobierzDniWstecz is not positive.
        /// </summary>
        public Date ZoPobierzOdDaty { get; set; }
        /// <summary>
        /// Like FvPobierzDoDaty, not part of the start-date choice in getPobierzOdDaty.
        /// </summary>
        public Date ZoPobierzDoDaty { get; set; }
        /// <summary>
        /// A positive value overrides ZoPobierzOdDaty: 14 makes getPobierzOdDaty return today minus
        /// 14 days for the three Zo types.
        /// </summary>
        public int ZoPobierzDniWstecz { get; set; }
        public bool ZoPobierzNiepotwierdzone { get; set; }
        public string ZoSetStatusErrorId { get; set; }
        public string ZoExtraFieldErrorId { get; set; }
        public string ZoFeatureBaselinkerSrcId { get; set; }
        public string ZoFeatureBaselinkerSrcName { get; set; }
        public string ZoFeatureBaselinkerExternalId { get; set; }
        public string ZoFeatureBaselinkerExtraField1 { get; set; }
        public string ZoFeatureBaselinkerExtraField2 { get; set; }
        public string ZoFeatureOryginalStatus { get; set; }
        public string ZoFeatureOryginalStatusName { get; set; }
        public string ZoFeatureActualStatus { get; set; }
        public string ZoFeatureActualStatusName { get; set; }
        public string ZoFeatureExportStatus { get; set; }
        public string ZoFeatureExportStatusName { get; set; }
        public string ZoFeatureFinalStatusDateTime { get; set; }
        public string ZoFeatureDeliveryMethod { get; set; }
        public string ZoFeaturePaymentIsCod { get; set; }
        public string ZoFeatureDeliveryPrice { get; set; }
        public string ZoFeaturePaymentMethod { get; set; }
        public string ZoFeatureIsConfirmed { get; set; }
        public string ZoFeaturePaymentDone { get; set; }
        public string ZoFeatureDeliveryPackageNr { get; set; }
        public string ZoFeatureDeliveryPointId { get; set; }
        public string ZoFeatureDeliveryPointInfo { get; set; }
        public string ZoExtraFieldNumerId { get; set; }
        public string ZoExtraFieldFvNumerId { get; set; }
        public string ZoFeatureUserLogin { get; set; }
        public string ZoFeatureDeliveryName { get; set; }
        public string ZoFeatureEmail { get; set; }
        public string ZoFeaturePhone { get; set; }
        public string ZoFeatureAddrDescCustomer { get; set; }
        public string ZoFeatureAddrDescDelivery { get; set; }
        public bool ZoPhoneIsJoin { get; set; }
        public string ZoFeatureWantInvoice { get; set; }
        public string ZoFeatureIsImportant { get; set; }
        public ZoInvoiceImportMode ZoInvoiceImportMode { get; set; }
        public string ZoFeatureUserComments { get; set; }
        public string ZoFeatureAdminComments { get; set; }
        public string ZoFeatureExportAdminComments { get; set; }
        public string ZoFeatureExportPhone { get; set; }
        public string ZoFeatureExportPaymentDone { get; set; }
        public string ZoFeatureIsToExport { get; set; }
        public string ZoFeatureUrl { get; set; }
        public string ZoFeatureOdbiorca { get; set; }
        public string ZoFeaturePackageId { get; set; }
        public string ZoFeatureCourierId { get; set; }
        public string DefaultCourierId { get; set; }
        public bool ZoCzyPozycjaDostawy { get; set; }
        public bool ZoCzyRozbijPozycjaDostawy { get; set; }
        public bool ZoCzyRozbijUslugaDostawy { get; set; }
        public PozycjaDostawyObnizStawkeVat ZoPozycjaDostawyObnizStawkeVat { get; set; }
        public bool ZoCzyDodajRabatDlaUjemnych { get; set; }
        public string ZoFeatureRabatName { get; set; }
        public bool ZoIsAddLokalizacjaNaOdbiorcy { get; set; }
        public bool ZoIsAlwaysAddNewLokalizacjaNaOdbiorcy { get; set; }
        public bool ZoIsSetOdbiorcaKontrahenta { get; set; }
        public bool ZoExportIsFromLokalizacjaFirst { get; set; }
        public bool ZoExportIsImportAfter { get; set; }
        public bool ZoEksportCzyPominBufor { get; set; }
        public bool ZoCzyImportOpis { get; set; }
        public bool ZoCzyNadpisywacOpis { get; set; }
        public string ZoOpisTemplate { get; set; }
        public bool ZoCzyImportNotatka { get; set; }
        public bool ZoCzyNadpisywacNotatka { get; set; }
        public string ZoNotatkaTemplate { get; set; }
        public bool ZoCzyEksportFv { get; set; }
        public bool ZoCzySyncZw { get; set; }
        public bool ZoCzySyncWz { get; set; }
        public bool ZoCzyZasoby { get; set; }
        public bool ZoCzySyncZwroty { get; set; }
        public string ZoZwrotySymbol { get; set; }
        public StanDokumentuHandlowego ZoZwrotyStan { get; set; }
        public string ZoZwrotyFeatureId { get; set; }
        public string ZoZwrotyFeatureOryginalStatus { get; set; }
        public string ZoZwrotyFeatureOryginalStatusName { get; set; }
        public string ZoZwrotyFeatureActualStatus { get; set; }
        public string ZoZwrotyFeatureActualStatusName { get; set; }
        public string ZoZwrotyPozycjaFeatureId { get; set; }
        public string ZasobySymbol { get; set; }
        public string ZasobyDokumentFeatureLastDate { get; set; }
        public string ZasobyDokumentFeatureIsCompleted { get; set; }
        public string ZasobyPozycjaFeatureCode { get; set; }
        public string ZasobyPozycjaFeatureTowarId { get; set; }
        public string ZasobyPozycjaFeatureTowarSku { get; set; }
        public string ZasobyPozycjaFeatureTowarSku2 { get; set; }
        public bool ZoEksportFvCzyRozpoznajSerieNum { get; set; }
        public bool ZoEksportFvCzyPominBufor { get; set; }
        public bool ZoEksportFvCzyBezIdZo { get; set; }
        public string ZoEksportFvSymbole { get; set; }
        public bool ZoEksportFvTylkoKsef { get; set; }
        public bool ZoEksportFvCzyWydruk { get; set; }
        public bool ZoEksportFvCzyBezDodawaniaDokumentu { get; set; }
        public string ZoEksportFvExtraFieldPdfId { get; set; }
        public string ZoEksportFvExtraFieldKorektaPdfId { get; set; }
        public string ZoEksportFvFeatureId { get; set; }
        public string ZoEksportFvFeatureTylkoAdmin { get; set; }
        public string ZoEksportFvFeatureCzyPominac { get; set; }
        public string ZoEksportFvFeatureCzyWyslanoPdf { get; set; }
        public string ZoEksportFvFeaturePaymentDate { get; set; }
        public bool ZoEksportFvPrintParamOryginal { get; set; }
        public bool ZoEksportFvPrintParamDuplikat { get; set; }
        public int ZoEksportFvPrintParamKopie { get; set; }
        public bool ZoEksportFvPrintParamRabat { get; set; }
        public bool ZoEksportFvPrintParamWgCen { get; set; }
        public bool ZoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy { get; set; }
        public string ZwSymbol { get; set; }
        public string ZwMagazynZrodlowy { get; set; }
        public bool ZwUstawOdbiorce { get; set; }
        public string ZwTowarLogistycznyKod { get; set; }
        public string WzSymbol { get; set; }
        public string MmSymbol { get; set; }
        public string WzMagazyn { get; set; }
        public string WzFeatureKolejnoscDostawy { get; set; }
        public string WzFeaturePojazd { get; set; }
        public string WzFeatureNrTransportu { get; set; }
        public string WzPozycjaFeatureIloscLogistyczna { get; set; }
        public bool WzImportTylkoPokrycie { get; set; }
        /// <summary>
        /// The mapping lists from here to SposobyZaplatyPaymentNew all start empty. The public
        /// setters accept anything, so assigning null to one removes that guarantee.
        /// </summary>
        public List<ConfigExportFvTemplate> ConfigExportFvTemplates { get; set; } = new List<ConfigExportFvTemplate>();
        public List<ConfigFeatureDefaultValue> ConfigFeatureDefaultValues { get; set; } = new List<ConfigFeatureDefaultValue>();
        public List<ConfigSerieDocumentSymbolHandel> ConfigSerieDocumentSymbolsHandel { get; set; } = new List<ConfigSerieDocumentSymbolHandel>();
        public List<ConfigSerieDocumentSymbolEwidencja> ConfigSerieDocumentSymbolsEwidencja { get; set; } = new List<ConfigSerieDocumentSymbolEwidencja>();
        public List<ConfigBaselinkerWarehouse> ConfigBaselinkerWarehouses { get; set; } = new List<ConfigBaselinkerWarehouse>();
        public List<ConfigBaselinkerPriceGroup> ConfigBaselinkerPriceGroups { get; set; } = new List<ConfigBaselinkerPriceGroup>();
        public List<ConfigOrderStatus> ConfigOrderStatuses { get; set; } = new List<ConfigOrderStatus>();
        /// <summary>
        /// ConfigReturnStatus.GetFromXmlFile fills such a list with one item per child of
        /// ConfigReturnStatuses, each carrying only the session; an account without that element
        /// keeps the list empty.
        /// </summary>
        public List<Config.ConfigReturnStatus> ConfigReturnStatuses { get; set; } = new List<Config.ConfigReturnStatus>();
        public List<ConfigOrderStatusExport> ConfigOrderStatusesExport { get; set; } = new List<ConfigOrderStatusExport>();
        public List<ConfigOrderStatusRule> ConfigOrderStatusRules { get; set; } = new List<ConfigOrderStatusRule>();
        public List<ConfigOrderSource> ConfigOrderSources { get; set; } = new List<ConfigOrderSource>();
        public List<ConfigDeliveryVatUsluga> ConfigDeliveryVatUslugi { get; set; } = new List<ConfigDeliveryVatUsluga>();
        public List<ConfigBaselinkerImportOrderStatusFv> ConfigBaselinkerImportOrderStatusesFv { get; set; } = new List<ConfigBaselinkerImportOrderStatusFv>();
        public List<ConfigBaselinkerImportOrderStatusPar> ConfigBaselinkerImportOrderStatusesPar { get; set; } = new List<ConfigBaselinkerImportOrderStatusPar>();
        public List<ConfigBaselinkerIntegrationConfigurationFv> ConfigBaselinkerIntegrationConfigurationsFv { get; set; } = new List<ConfigBaselinkerIntegrationConfigurationFv>();
        /// <summary>
        /// The Zo subclass adds nothing to ConfigBaselinkerIntegrationConfiguration but its own
        /// type, and its constructor only passes the session to the base.
        /// </summary>
        public List<Config.ConfigBaselinkerIntegrationConfigurationZo> ConfigBaselinkerIntegrationConfigurationsZo { get; set; } = new List<Config.ConfigBaselinkerIntegrationConfigurationZo>();
        /// <summary>
        /// SposobZaplatyPaymentNew.GetFromXmlFile yields one item per child of
        /// SposobyZaplatyPaymentNew, each holding only the session; no children give an empty list.
        /// </summary>
        public List<Config.SposobZaplatyPaymentNew> SposobyZaplatyPaymentNew { get; set; } = new List<Config.SposobZaplatyPaymentNew>();
        public string EwiFeatureId { get; set; }
        public string EwiDefaultKontrahentGuid { get; set; }
        public bool EwiCzyScalacPozycjeWgVat { get; set; }
        public string EwiZoSymbolKraj { get; set; }
        public string EwiFvSymbolKraj { get; set; }
        public string EwiFvSymbolKrajKorekta { get; set; }
        public string EwiFvSymbolUe { get; set; }
        public string EwiFvSymbolUeKorekta { get; set; }
        public string EwiFvSymbolPozaUe { get; set; }
        public string EwiFvSymbolPozaUeKorekta { get; set; }
        public string EwiFvSymbolOss { get; set; }
        public string EwiFvSymbolOssKorekta { get; set; }
        public string EwiParSymbolKraj { get; set; }
        public string EwiParSymbolPozaUe { get; set; }
        public string EwiParSymbolOss { get; set; }
        public EwiRodzajPozycjiDostawy EwiPozycjaDostawyRodzaj { get; set; }
        public bool SposobyZaplatyCzySync { get; set; }
        public int SposobyZaplatyCodeFileId { get; set; }
        public string SposobyZaplatyCodeFileMethodName { get; set; }
        public string SposobyZaplatyFeatureId { get; set; }
        public string SposobyZaplatyFeatureDostawaId { get; set; }
        public string SposobyZaplatyFeatureWaluta { get; set; }
        public string SposobyZaplatyFeatureSource { get; set; }
        public string SposobyZaplatyDefaultNazwa { get; set; }
        public bool KontrahenciCzySyncImport { get; set; }
        public bool KontrahenciCzySyncExport { get; set; }
        public bool KontrahenciCzySyncId { get; set; }
        /// <summary>
        /// Unlike FvPobierzOdDaty and ZoPobierzOdDaty, this start point is a string, and this class
        /// neither parses nor checks it.
        /// </summary>
        public string KontrahenciExportOdDaty { get; set; }
        public string KontrahenciExportFeatures { get; set; }
        public SposobParowaniaKontrahentow KontrahenciImportSposobParowania { get; set; }
        public string KontrahenciFeatureId { get; set; }
        public string KontrahenciFeatureExternalId { get; set; }
        public string KontrahenciFeatureCreditLimit { get; set; }
        public string ZoImportAddFvSymbolFeatureName { get; set; }
        public string ZoImportAddFvSymbolNip { get; set; }
        public string ZoImportAddFvSymbolBezNip { get; set; }
        public string ZoImportAddFvSymbolBezFvNip { get; set; }
        public string ZoImportAddFvSymbolBezFvBezNip { get; set; }
        public string ZoImportAddFvSymbolOss { get; set; }
        public string ZoImportAddFvSymbolWdt { get; set; }
        public string ZoImportAddFvSymbolFvEksportowa { get; set; }
        public StanDokumentuHandlowego ZoImportAddFvStan { get; set; }
        public string ZoImportAddFvFeatureOznaczDoFiskalizacji { get; set; }
        public int ZoImportAddFvOpoznienie { get; set; }
    }
}
