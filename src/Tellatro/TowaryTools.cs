using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Handel;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using telverio.EcommerceSync.UI.Models.Transforms;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static class TowaryTools
    {
        /// <summary>The good's photo attachments: those whose name starts with the prefix, by name.</summary>
        public static Attachment[] GetZdjeciaAttachments(Towar towar, string namePrefix)
        {
            return towar.Attachments
                .Where(a => string.IsNullOrEmpty(namePrefix) || (a.Name ?? "").StartsWith(namePrefix, StringComparison.OrdinalIgnoreCase))
                .OrderBy(a => a.Name)
                .ToArray();
        }

        /// <summary>The good's price in the named price definition, gross or net.</summary>
        public static decimal GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(HandelModule handelModule, Towar towar, string nazwaDefinicji, TowaryRodzajCeny rodzajCeny)
        {
            DefinicjaCeny definicja = handelModule.Towary.DefinicjeCen[nazwaDefinicji];
            if (definicja == null)
            {
                throw new Exception($"Nie znaleziono definicji ceny '{nazwaDefinicji}'.");
            }
            Cena cena = towar.Ceny[definicja];
            return (decimal)(rodzajCeny == TowaryRodzajCeny.Brutto ? cena.Brutto.Value : cena.Netto.Value);
        }

        /// <summary>
        /// Shop ids of the dictionary items (categories or producers) that the good's feature points at.
        /// </summary>
        public static List<string> GetDictItemEcommerceId(Towar towar, ConfigAccount configAccount, SyncDictionaryItemsType type, bool onlyWithId)
        {
            string idFeatureName = type == SyncDictionaryItemsType.Producers ? configAccount.TowaryProducerDictItemFeatureId : configAccount.TowaryCategoryDictItemFeatureId;
            return GetDictItems(towar, configAccount, type)
                .Select(d => d.Features.GetString(idFeatureName))
                .Where(id => !onlyWithId || !string.IsNullOrEmpty(id))
                .ToList();
        }

        /// <summary>
        /// The dictionary items (categories or producers) that the good's feature points at: the items of the
        /// feature's dictionary whose value is the feature's text.
        /// </summary>
        public static IEnumerable<DictionaryItem> GetDictItems(Towar towar, ConfigAccount configAccount, SyncDictionaryItemsType type)
        {
            string featureName = type == SyncDictionaryItemsType.Producers ? configAccount.TowaryFeatureProducer : configAccount.TowaryFeatureCategory;
            string dictName = type == SyncDictionaryItemsType.Producers ? configAccount.TowaryFeatureProducerDictName : configAccount.TowaryFeatureCategoryDictName;
            string value = string.IsNullOrEmpty(featureName) ? "" : towar.Features.GetString(featureName);
            if (string.IsNullOrEmpty(value))
            {
                return new List<DictionaryItem>();
            }

            RowCondition rc = new FieldCondition.Equal("Category", "F." + dictName) & new FieldCondition.Equal("Value", value);
            return BusinessModule.GetInstance(towar.Session).Dictionary.WgParent[rc];
        }

        /// <summary>
        /// The good's photos as the account sends them: their URLs in URL mode, else their content in Base64
        /// (from the photo attachments, or downloaded from the stored URLs).
        /// </summary>
        public static IEnumerable<string> GetImagesUrlsOrBase64(Towar towar, ConfigAccount configAccount)
        {
            List<TransformAttachment> attachments = TransformAttachment.GetByTowar(towar, configAccount);
            if (configAccount.TowaryPhotosMode == TowaryPhotosMode.Url)
            {
                return attachments.Select(a => a.Url).ToList();
            }
            using HttpClient httpClient = new HttpClient();
            return attachments
                .Select(a => Convert.ToBase64String(a.RawData ?? httpClient.GetByteArrayAsync(a.Url).Result))
                .ToList();
        }

        /// <summary>Codes of the goods that stand for delivery services on documents.</summary>
        public static List<string> GetAllKodyUslugiDostawy(ConfigAccount configAccount)
        {
            List<string> kody = new List<string>();
            if (!string.IsNullOrEmpty(configAccount.DokHandloweDostawaKod))
            {
                kody.Add(configAccount.DokHandloweDostawaKod);
            }
            kody.AddRange(configAccount.ConfigDeliveryVatUslugi.Select(u => u.UslugaKod).Where(k => !string.IsNullOrEmpty(k)));
            return kody;
        }
    }
}
