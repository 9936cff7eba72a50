/*
 * Maps a contractor to shop customer bodies. GetByKontrahent fills registration, contact, address,
 * invoice and trade-credit data, and decides company versus private person from whether the
 * cleaned NIP is non-empty. The credit section is built by its own constructor, which the
 * credit-only body reuses to send just that section. Local and shop ids are kept with JsonIgnore,
 * and the shop id comes from the KontrahenciFeatureId feature.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.CRM;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.TrisoShop
{
    public class InsertUpdateTrisoShopUsers : IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        // Rejestracja	
        public string? name { get; set; }
        public string? company { get; set; }
        public string? nick { get; set; }
        public string? email { get; set; }
        public string? password { get; set; }

        // Dane kontaktowe:
        public string? phone { get; set; }

        // Status
        public string? status { get; set; }

        // Adres
        public InsertUpdateTrisoShopUsersAddress? address { get; set; }

        // Dane do faktury:
        public InsertUpdateTrisoShopUsersBillData? bill_data { get; set; }

        // Kredyt handlowy:
        public InsertUpdateTrisoShopUsersCredit? credit { get; set; }

        public static IInsertUpdate GetByKontrahent(Kontrahent kontrahent, ConfigAccount configAccount)
        {
            string ecommerce_id = kontrahent.Features.GetString(configAccount.KontrahenciFeatureId);

            var features = new Dictionary<string, object>();
            var featureList = configAccount.KontrahenciExportFeatures?.Split(';');
            if (featureList != null && featureList.Length > 0)
            {
                foreach (var featureName in featureList)
                {
                    if (kontrahent.Features.Definitions.Cast<FeatureDefinition>().Any(fd => fd.Name == featureName) && kontrahent.Features[featureName] != null)
                    {
                        features.Add(featureName, kontrahent.Features[featureName]);
                    }
                }
            }

            // The same street, post code, city and country values are copied into both address and
            // bill_data.
            InsertUpdateTrisoShopUsersAddress address = new InsertUpdateTrisoShopUsersAddress()
            {
                street = kontrahent.Adres.Linia1,
                post_code = kontrahent.Adres.KodPocztowyS,
                city = kontrahent.Adres.Poczta,
                country = kontrahent.Adres.KodKraju
            };

            // The NIP is cleaned once and reused: its emptiness decides kind and company, and the
            // cleaned form is what is sent as nip.
            string clearedNIP = ToolsModel.ClearNip(kontrahent.NIP);

            var bill_data = new InsertUpdateTrisoShopUsersBillData()
            {
                kind = !string.IsNullOrEmpty(clearedNIP) ? "1" : "0",   //Typ kontrahenta: 0 - osoba prywatna, 1 - firma
                name = kontrahent.Nazwa,
                street = kontrahent.Adres.Linia1,
                post_code = kontrahent.Adres.KodPocztowyS,
                city = kontrahent.Adres.Poczta,
                country = kontrahent.Adres.KodKraju,
                nip = clearedNIP,
            };

            var body = new InsertUpdateTrisoShopUsers()
            {
                tellatro_id = kontrahent.ID,
                ecommerce_id = ecommerce_id,
                name = kontrahent.Nazwa,
                company = !string.IsNullOrEmpty(clearedNIP) ? kontrahent.Nazwa : null,
                nick = kontrahent.Kod,
                email = kontrahent.EMAIL,
                password = ToolsModel.GenerateRandomString(8),
                phone = kontrahent.Adres.Telefon,
                status = "0",  // Status: 1 - Aktywny, 0 - Zablokowany   
                address = address,
                bill_data = bill_data,
                credit = new InsertUpdateTrisoShopUsersCredit(kontrahent, configAccount)
            };

            return body;
        }
    }

    public class InsertUpdateTrisoShopUsersAddress
    {
        public string? street { get; set; }
        public string? post_code { get; set; }
        public string? city { get; set; }
        public string? country { get; set; }
    }

    public class InsertUpdateTrisoShopUsersBillData
    {
        public string? kind { get; set; }
        public string? name { get; set; }
        public string? street { get; set; }
        public string? post_code { get; set; }
        public string? city { get; set; }
        public string? country { get; set; }
        public string? nip { get; set; }
    }

    public class InsertUpdateTrisoShopUsersCredit
    {
        public InsertUpdateTrisoShopUsersCredit(Kontrahent kontrahent, ConfigAccount configAccount)
        {
            // "0" is sent only when the credit limit type is Bez (no limit). Every other type gives "1".
            this.enable = kontrahent.TypLimituKredytowego != TypLimituKredytowego.Bez ? "1" : "0";  // Czy na koncie klienta ma być naliczany limit kredytu kupieckiego
            // credit_limit is read from the feature named by KontrahenciFeatureCreditLimit,
            // independently of the limit type that decides enable. A contractor with type Bez
            // therefore sends enable "0" together with whatever limit that feature holds.
            // payment_days is taken from Termin.
            this.credit_limit = kontrahent.Features.GetDecimal(configAccount.KontrahenciFeatureCreditLimit);
            this.payment_days = kontrahent.Termin;
        }

        public string? enable { get; set; }         
        public decimal credit_limit { get; set; }  
        public int payment_days { get; set; } 
    }

    /// <summary>
    /// Body carrying only the credit section. Its constructor sets the ids from the same sources as
    /// GetByKontrahent, so both bodies address the same shop customer.
    /// </summary>
    public class InsertUpdateTrisoShopUsersCreditOnly : IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        public InsertUpdateTrisoShopUsersCredit? credit { get; set; }

        public InsertUpdateTrisoShopUsersCreditOnly(Kontrahent kontrahent, ConfigAccount configAccount)
        {
            tellatro_id = kontrahent.ID;
            ecommerce_id = kontrahent.Features.GetString(configAccount.KontrahenciFeatureId);
            credit = new InsertUpdateTrisoShopUsersCredit(kontrahent, configAccount);
        }
    }
}
