/*
 * Maps one entry of the Sellasist document series list. It exposes the document type through the
 * type member of IHaveIdAndNameAndType.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI.Models.Transforms;
using Newtonsoft.Json;
using Soneta.Tools;
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

public class ResponseSellasistDocumentSerieGetList : IHaveIdAndNameAndType
{
    public string? id { get; set; }
    public string? name { get; set; }
    public string? document_type { get; set; }
    public string? number_type { get; set; }
    public string? prefix { get; set; }
    /// <summary>
    /// Leading underscore because default is a C# keyword; read from the JSON member "default".
    /// </summary>
    [JsonProperty("default")]
    public bool _default { get; set; }
    public bool status { get; set; }
    /// <summary>
    /// Read-only alias, so the interface sees document_type as its type.
    /// </summary>
    public string? type => this.document_type;

    /// <summary>
    /// Gives a label that shows both the name and the id, for example "Sales (ID: 3)".
    /// </summary>
    public override string ToString()
    {
        return this.name + " (ID: " + this.id + ")";
    }
}
