/*
 * Builds the body that sends a product's images. GetByTowar reads the remote id from the
 * configured feature and takes the image URLs or Base64 strings from TowaryTools. It keys them
 * ref1, ref2 and so on, in list order. There is no insert mode, and quantity is always set to
 * null.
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
    public class InsertUpdateApiloWarehouseProductImages : IInsertUpdate
    {
        // info: pola w zdarzeniu ShouldSerialize{NazwaPola} muszą być dostosowane do modelu zapytania do api.
        [JsonIgnore]
        public int tellatro_id { get; set; }
        [JsonIgnore]
        public string ecommerce_id
        {
            get
            {
                if (id == 0) return null;
                else return id.ToString();
            }
        }

        public int id { get; set; }
        /// <summary>
        /// Always set to null by GetByTowar.
        /// </summary>
        public int? quantity { get; set; }
        public Dictionary<string, string> images { get; set; }

        public static IInsertUpdate GetByTowar(Towar towar, ConfigAccount configAccount)
        {
            // id
            string idString = towar.Features.GetString(configAccount.TowaryFeatureId);
            int id = ToolsModel.ParseStringToInt(idString);

            // images
            string[] images = TowaryTools.GetImagesUrlsOrBase64(towar, configAccount).ToArray();

            // Keys come from the position, so they are unique and ToDictionary cannot clash. Three
            // images give ref1, ref2 and ref3.
            return new InsertUpdateApiloWarehouseProductImages()
            {
                tellatro_id = towar.ID,
                id = id,
                quantity = null,
                images = images
                    .Select((value, index) => new { Key = $"ref{index + 1}", Value = value })
                    .ToDictionary(x => x.Key, x => x.Value)
            };
        }
    }
}
