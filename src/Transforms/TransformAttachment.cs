using Soneta.Business.Db;
using Soneta.Towary;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI.Models.Transforms
{
    /// <summary>
    /// A photo of a good as it is sent to a shop: from a photo attachment (with its bytes and the shop id
    /// kept in the attachment's feature) or from the good's stored URL list.
    /// </summary>
    public class TransformAttachment
    {
        public int TellatroID { get; set; }
        public string EcommerceId { get; set; }
        public string Url { get; set; }
        public byte[] RawData { get; set; }

        public static List<TransformAttachment> GetByTowar(Towar towar, ConfigAccount configAccount)
        {
            if (configAccount.TowaryPhotosMode == TowaryPhotosMode.Base64 && configAccount.TowaryPhotosBase64Mode == TowaryPhotosBase64Mode.Attachments)
            {
                return TowaryTools.GetZdjeciaAttachments(towar, configAccount.TowaryPhotosBasePrefixName)
                    .Select(a => new TransformAttachment
                    {
                        TellatroID = a.ID,
                        EcommerceId = string.IsNullOrEmpty(configAccount.TowaryPhotosFeatureId) ? null : a.Features.GetString(configAccount.TowaryPhotosFeatureId),
                        Url = a.Name,
                        RawData = a.Data
                    })
                    .ToList();
            }

            return ZdjeciaTowaruUrl.GetFromXmlFile(towar, configAccount)
                .Select(z => new TransformAttachment
                {
                    TellatroID = towar.ID,
                    EcommerceId = z.EcommerceId,
                    Url = z.Url
                })
                .ToList();
        }
    }
}
