/*
 * Maps one custom order field defined in Sellasist. It loads the whole list with a single request,
 * without paging.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI.Models.Transforms;
using Newtonsoft.Json;
using Soneta.Tools;
using Soneta.Types;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

public class ResponseSellasistOrderFieldGetList : IHaveIdAndName
{
    public string? id { get; set; }
    public string? name { get; set; }
    public string? type { get; set; }
    public string? option_type { get; set; }
    /// <summary>
    /// Kept as untyped objects because the element type is not fixed here.
    /// </summary>
    public object[]? values { get; set; }

    public static List<ResponseSellasistOrderFieldGetList> GetAllItems(ConfigAccount configAccount)
    {
        return ApiRequestSenderSellasist.OrderFieldGetList(configAccount);
    }

    /// <summary>
    /// Returns a "name: id" label, for example "Color: 5".
    /// </summary>
    public override string? ToString()
    {
        return name + ": " + id;
    }
}
