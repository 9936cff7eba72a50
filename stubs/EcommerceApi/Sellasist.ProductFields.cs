// Replacement for the Sellasist API v1: product custom fields (see Sellasist.cs for the prefix, auth and errors).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    public partial class Sellasist
    {
        /// <summary>Seeded product fields {id, name, type, option_type, values:[{title}]}.</summary>
        public List<JObject> ProductFields { get; } = new();

        // GET api/v1/productfields?offset=&limit= → [{id, name, type, option_type, values}]
        [Route("GET", "api/v1/productfields")]
        private object GetProductFields(ApiRequest r) => Page(r, ProductFields);
    }
}
