// Replacement for the Shoper REST API used by the add-on's tests and example (prefix "/shoper/"; the
// account's ApiEntryPoint is "http://127.0.0.1:PORT/shoper/", resources under "webapi/rest/" as on a shop).
// Auth: POST webapi/rest/auth with Basic login:password gives a bearer token; other calls need
// "Authorization: Bearer <token>". Lists: ?limit=1..50 (10) &page=1.. &filters={"field":value}
// → {"count":"N","pages":P,"page":p,"list":[...]}. Errors: {"error": code, "error_description": text}.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    public partial class Shoper : Platform
    {
        public Shoper() : base("shoper") { Token = null; }

        public string Login { get; set; } = "shoper-user";
        public string Password { get; set; } = "shoper-pass";
        /// <summary>Shop languages; translations under other locales are refused.</summary>
        public List<string> Languages { get; } = new() { "pl_PL" };
        /// <summary>Products by product_id, without their main stock (kept in Stocks, extended = 0).</summary>
        public Dictionary<int, JObject> Products { get; } = new();
        /// <summary>Stocks by stock_id: {stock_id, product_id, extended (0 main, 1 variant), active, price, stock, code, ean, ...}.</summary>
        public Dictionary<int, JObject> Stocks { get; } = new();

        /// <summary>Adds a product, e.g. new { code = "KUBEK", translations = new { pl_PL = new { name = "Kubek", active = true } },
        /// stock = new { price = 10, stock = 5 } }; product_id and the main stock's stock_id are assigned when absent.</summary>
        public JObject AddProduct(object product)
        {
            lock (Sync)
            {
                JObject p = ToJObject(product);
                int id = ParseInt(p["product_id"]) ?? NextId(Products.Keys);
                WithId(p, "product_id", id);
                JObject stock = p["stock"] as JObject ?? new JObject();
                p.Remove("stock");
                Products[id] = p;
                stock["product_id"] = id;
                stock["extended"] = 0;
                if (stock["active"] == null) stock["active"] = 1;
                AddStock(stock);
                return ProductView(id);
            }
        }

        /// <summary>Adds a stock (a variant when extended is absent); product_id must be a known product.</summary>
        public JObject AddStock(object stock)
        {
            lock (Sync)
            {
                JObject s = ToJObject(stock);
                if (!(ParseInt(s["product_id"]) is int pid && Products.ContainsKey(pid))) throw new System.ArgumentException("Unknown product_id " + Str(s["product_id"]));
                int id = ParseInt(s["stock_id"]) ?? NextId(Stocks.Keys);
                WithId(s, "stock_id", id);
                if (s["extended"] == null) s["extended"] = 1;
                if (s["active"] == null) s["active"] = 1;
                Stocks[id] = s;
                return s;
            }
        }

        /// <summary>The product as the API shows it: with its main stock under "stock".</summary>
        public JObject ProductView(int id)
        {
            lock (Sync)
            {
                var view = (JObject)Products[id].DeepClone();
                view["stock"] = MainStock(id)?.DeepClone();
                return view;
            }
        }

        private JObject MainStock(int productId) => Stocks.Values.FirstOrDefault(s => ParseInt(s["product_id"]) == productId && Str(s["extended"]) == "0");

        protected override void Authorize(ApiRequest request)
        {
            if (!IsValidToken(request.Bearer)) throw Fail(401, "unauthorized_client", "Invalid or missing access token.");
        }

        protected override ApiResult Error(ApiException e)
        {
            var body = new JObject { ["error"] = e.Code, ["error_description"] = e.Message };
            if (e.Details != null) body["errors"] = e.Details;
            return ApiResult.Json(body, e.Status);
        }

        private object Page(ApiRequest r, IEnumerable<JObject> items, string idField)
        {
            int limit = r.QueryInt("limit", 10), page = r.QueryInt("page", 1);
            if (limit < 1 || limit > 50) throw Invalid("limit", "limit must be between 1 and 50.");
            if (page < 1) throw Invalid("page", "page must be 1 or more.");
            JObject filters;
            try { filters = string.IsNullOrEmpty(r.Query["filters"]) ? new JObject() : (JObject)ParseJson(r.Query["filters"]); }
            catch (System.Exception e) when (e is JsonException or System.InvalidCastException) { throw Invalid("filters", "filters must be a JSON object."); }
            var list = items.Where(i => filters.Properties().All(f => Str(i.SelectToken(f.Name)) == Str(f.Value))).OrderBy(i => (int)i[idField]).ToList();
            return new JObject
            {
                ["count"] = list.Count.ToString(), ["pages"] = (list.Count + limit - 1) / limit, ["page"] = page,
                ["list"] = JArray.FromObject(list.Skip((page - 1) * limit).Take(limit)),
            };
        }

        private JObject Merge(JObject stored, JObject body, params string[] fixedFields)
        {
            foreach (string f in fixedFields) body.Remove(f);
            if (!body.HasValues) throw Invalid("body", "Nothing to update.");
            stored.Merge(body, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
            return stored;
        }

        // POST webapi/rest/auth  Basic login:password → {access_token, expires_in, token_type:"bearer"}
        [Route("POST", "webapi/rest/auth", Anonymous = true)]
        private object PostAuth(ApiRequest r)
        {
            var (user, password) = r.Basic;
            if (user != Login || password != Password) throw Fail(401, "unauthorized_client", "Invalid login or password.");
            return new { access_token = NewToken(), expires_in = 2592000, token_type = "bearer" };
        }

        // GET webapi/rest/products → page of products (each with "stock" = its main stock)
        [Route("GET", "webapi/rest/products")]
        private object GetProducts(ApiRequest r) => Page(r, Products.Keys.Select(ProductView), "product_id");

        private int ProductId(string id) => ParseInt(id) is int i && Products.ContainsKey(i) ? i : throw Fail(404, "object_not_found", $"Product '{id}' does not exist.");

        // PUT webapi/rest/products/{id}  fields to change, e.g. {"translations":{"pl_PL":{"active":false}}} (deactivation);
        // objects are merged; translations only for Languages → 1
        [Route("PUT", "webapi/rest/products/{id}")]
        private object PutProduct(ApiRequest r)
        {
            int id = ProductId(r["id"]);
            JObject body = r.JsonObject();
            if (body["translations"] is JToken translations)
            {
                if (translations is not JObject t) throw Invalid("translations", "translations must be an object keyed by locale.");
                string unknown = t.Properties().Select(p => p.Name).FirstOrDefault(l => !Languages.Contains(l));
                if (unknown != null) throw Invalid("translations", $"Unknown language '{unknown}'.");
            }
            Merge(Products[id], body, "product_id");
            return 1;
        }

        // GET webapi/rest/product-stocks → page of stocks (filter e.g. {"extended":1} for variants)
        [Route("GET", "webapi/rest/product-stocks")]
        private object GetStocks(ApiRequest r) => Page(r, Stocks.Values, "stock_id");

        private JObject Stock(string id) => ParseInt(id) is int i && Stocks.TryGetValue(i, out JObject s) ? s : throw Fail(404, "object_not_found", $"Stock '{id}' does not exist.");

        // PUT webapi/rest/product-stocks/{id}  fields to change, e.g. {"active":false} (variant deactivation) → 1
        [Route("PUT", "webapi/rest/product-stocks/{id}")]
        private object PutStock(ApiRequest r)
        {
            Merge(Stock(r["id"]), r.JsonObject(), "stock_id", "product_id", "extended");
            return 1;
        }
    }
}
