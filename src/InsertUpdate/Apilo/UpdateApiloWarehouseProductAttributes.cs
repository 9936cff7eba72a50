/*
 * Builds the body that assigns attribute values to one product. For each mapping in
 * ConfigExtraFieldFeatureSyncs, it finds the attribute by id in the list already fetched from the
 * remote side and reads the product's mapped feature. It sends the id of the matching predefined
 * value, or the raw feature text when no predefined value matches. Mappings whose attribute is not
 * in the fetched list are skipped.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Towary;
using System.Collections.Generic;
using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo
{
    public class UpdateApiloWarehouseProductAttributes
    {
        public List<UpdateApiloWarehouseProductAttributesAttribute> attributes { get; set; }

        public static UpdateApiloWarehouseProductAttributes GetBodyByTowarFeature(
            ConfigAccount configAccount, Towar towar, List<ResponseApiloWarehouseAttributeGetListAttribute> allAttributes)
        {
            UpdateApiloWarehouseProductAttributes body = new();
            body.attributes = new List<UpdateApiloWarehouseProductAttributesAttribute>();

            foreach (var extraFieldSync in configAccount.ConfigExtraFieldFeatureSyncs)
            {
                // The first attribute with the mapped id is used. With no match, this mapping adds
                // nothing to the body.
                var attribute = allAttributes.Where(a => a.id == extraFieldSync.ExtraFieldId).FirstOrDefault();

                if (attribute != null)
                {
                    var featureValue = towar.Features.GetString(extraFieldSync.FeatureExport);
                    // Exact string match against the predefined values. A null attributeFeatures
                    // list counts as no match and falls back to free text.
                    var attributeFeatureParams = attribute.attributeFeatures
                            ?.Where(f => f.value == featureValue).FirstOrDefault();

                    var attributeFeatureValueId = attributeFeatureParams?.id;
                    // Only one of id and value carries the answer. If feature "Red" matches an
                    // entry with id "12", the value gets id 12 and value null. If "Crimson" is not
                    // listed, value is "Crimson".
                    var attributeFeatureValue = attributeFeatureParams == null
                        ? featureValue
                        : null;

                    // Each attribute entry carries exactly one value, and productId is the feature
                    // text as stored, not parsed.
                    body.attributes.Add(new UpdateApiloWarehouseProductAttributesAttribute()
                    {
                        id = extraFieldSync.ExtraFieldId,
                        productId = towar.Features.GetString(configAccount.TowaryFeatureId),
                        type = attribute.type,
                        values = new UpdateApiloWarehouseProductAttributesAttributeValue[]
                        {
                            new UpdateApiloWarehouseProductAttributesAttributeValue()
                            {
                                // Predefined value ids arrive as strings and are parsed to int
                                // here.
                                id = ToolsModel.ParseStringToInt(attributeFeatureValueId),
                                value = attributeFeatureValue
                            }
                        }
                    });
                }
            }

            return body;
        }
    }

    public class UpdateApiloWarehouseProductAttributesAttribute
    {
        public string id { get; set; }
        public string productId { get; set; }
        public string type { get; set; }
        public UpdateApiloWarehouseProductAttributesAttributeValue[] values { get; set; }
    }

    /// <summary>
    /// One value of a product attribute: the id of a predefined value (attributeFeatures), or 0 with
    /// the free text in value.
    /// </summary>
    public class UpdateApiloWarehouseProductAttributesAttributeValue
    {
        public int id { get; set; }
        public string value { get; set; }
    }
}
