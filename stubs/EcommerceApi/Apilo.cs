// Replacement for the Apilo REST API used by the add-on's tests and example (prefix "/apilo/"; the account's
// ApiEntryPoint is "http://127.0.0.1:PORT/apilo/"). Paths follow Apilo's public API ("rest/api/...", trailing
// slash optional). Auth: "Authorization: Bearer <accessToken>" (the platform's Token).
// Errors: {"code": status, "message": text, "errors": [{"field", "message"}]} with the HTTP status.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    /// <summary>An uploaded file (Apilo media).</summary>
    public sealed class StoredFile
    {
        public string Uuid { get; set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public byte[] Data { get; set; }
    }

    public partial class Apilo : Platform
    {
        public Apilo() : base("apilo") { }

        /// <summary>Warehouse products by id: {id, sku, name, tax, status, categories, ean, quantity, priceWithTax,
        /// weight, description, images, attributes, media}.</summary>
        public Dictionary<int, JObject> Products { get; } = new();
        public Dictionary<int, JObject> Categories { get; } = new();
        /// <summary>Seeded attributes {id, name, type, attributeFeatures:[{id, value}]}.</summary>
        public Dictionary<int, JObject> Attributes { get; } = new();
        /// <summary>Orders by id ("AL0000001"), as posted plus id, createdAt and documents.</summary>
        public Dictionary<string, JObject> Orders { get; } = new();
        /// <summary>Uploaded media by uuid.</summary>
        public Dictionary<string, StoredFile> Media { get; } = new();

        public JObject AddProduct(object product) { lock (Sync) return Store(Products, ToJObject(product)); }
        /// <summary>E.g. new { name = "Kolor", type = 1, attributeFeatures = new[] { new { id = 1, value = "Czerwony" } } }.</summary>
        public JObject AddAttribute(object attribute) { lock (Sync) return Store(Attributes, ToJObject(attribute)); }

        private static JObject Store(Dictionary<int, JObject> table, JObject item)
        {
            int id = ParseInt(item["id"]) ?? NextId(table.Keys);
            table[id] = WithId(item, "id", id);
            return item;
        }

        protected override void Authorize(ApiRequest request)
        {
            if (!IsValidToken(request.Bearer)) throw Fail(401, "unauthorized", "Invalid or missing access token.");
        }

        protected override ApiResult Error(ApiException e)
        {
            var errors = new JArray();
            foreach (JProperty p in (e.Details as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                foreach (JToken m in p.Value) errors.Add(new JObject { ["field"] = p.Name, ["message"] = m });
            return ApiResult.Json(new JObject { ["code"] = e.Status, ["message"] = e.Message, ["errors"] = errors }, e.Status);
        }

        private JObject Product(JToken id, string field) =>
            ParseInt(id) is int i && Products.TryGetValue(i, out JObject p) ? p : throw Fail(404, "not_found", $"Product '{Str(id)}' not found.", new JObject { [field] = new JArray($"Product '{Str(id)}' not found.") });

        /// <summary>The body as a list of objects: a JSON array, or one object.</summary>
        private static List<JObject> Items(ApiRequest r)
        {
            JToken body = r.Json();
            var items = (body as JArray ?? new JArray(body)).Select(t => t as JObject ?? throw Fail(400, "invalid_body", "Items must be JSON objects.")).ToList();
            return items.Count > 0 ? items : throw Fail(400, "invalid_body", "Request body holds no items.");
        }

        private static object Page<T>(ApiRequest r, string name, IEnumerable<T> all)
        {
            var list = all.ToList();
            int offset = r.QueryInt("offset", 0), limit = r.QueryInt("limit", 512);
            return new JObject { [name] = JArray.FromObject(list.Skip(offset).Take(limit)), ["totalCount"] = list.Count, ["currentOffset"] = offset, ["pageResultCount"] = Math.Min(limit, Math.Max(0, list.Count - offset)) };
        }

        // POST rest/api/warehouse/product/  [{sku, name, tax, status, categories, ean, quantity, priceWithTax, weight,
        // description}] (or one object) → {products:[created, with id]}. sku and name required, sku unique,
        // categories must exist.
        [Route("POST", "rest/api/warehouse/product")]
        private object PostProducts(ApiRequest r)
        {
            var items = Items(r);
            foreach (JObject p in items)
            {
                Require(p, "sku", "name");
                if (Products.Values.Any(x => Str(x["sku"]) == Str(p["sku"])) || items.Count(x => Str(x["sku"]) == Str(p["sku"])) > 1)
                    throw Invalid("sku", $"Product with sku '{Str(p["sku"])}' already exists.");
                Check(p);
            }
            return new JObject { ["products"] = new JArray(items.Select(p => { p.Remove("id"); return Store(Products, p).DeepClone(); })) };
        }

        // PUT rest/api/warehouse/product/  [{id, ...fields}] (or one object) → {products:[updated]}. Fields sent
        // replace stored ones; a field sent as null keeps its value (also {id, quantity: null, images:{ref1:url,...}}
        // of the photo export).
        [Route("PUT", "rest/api/warehouse/product")]
        private object PutProducts(ApiRequest r)
        {
            var items = Items(r);
            foreach (JObject p in items)
            {
                Product(p["id"], "id");
                Check(p);
                string sku = Str(p["sku"]);
                if (sku != null && Products.Values.Any(x => Str(x["sku"]) == sku && Str(x["id"]) != Str(p["id"])))
                    throw Invalid("sku", $"Product with sku '{sku}' already exists.");
            }
            var updated = new JArray();
            foreach (JObject p in items)
            {
                JObject stored = Product(p["id"], "id");
                foreach (JProperty f in p.Properties().Where(f => f.Name != "id" && f.Value.Type != JTokenType.Null)) stored[f.Name] = f.Value;
                updated.Add(stored.DeepClone());
            }
            return new JObject { ["products"] = updated };
        }

        // PATCH rest/api/warehouse/product/  [{id, quantity?, priceWithTax?}] → {updates: n}; only these fields change
        [Route("PATCH", "rest/api/warehouse/product")]
        private object PatchProducts(ApiRequest r)
        {
            var items = Items(r);
            foreach (JObject p in items)
            {
                Product(p["id"], "id");
                if (IsEmpty(p["quantity"]) && IsEmpty(p["priceWithTax"])) throw Invalid("quantity", "Give quantity or priceWithTax.");
                Num(p["quantity"], "quantity");
                Num(p["priceWithTax"], "priceWithTax");
            }
            foreach (JObject p in items)
                foreach (string f in new[] { "quantity", "priceWithTax" })
                    if (!IsEmpty(p[f])) Product(p["id"], "id")[f] = p[f];
            return new { updates = items.Count };
        }

        private void Check(JObject p)
        {
            foreach (string f in new[] { "tax", "quantity", "priceWithTax", "weight" }) Num(p[f], f);
            foreach (JToken c in p["categories"] as JArray ?? new JArray())
                if (!(ParseInt(c) is int ci && Categories.ContainsKey(ci))) throw Invalid("categories", $"Category '{Str(c)}' not found.");
        }

        // POST rest/api/warehouse/category/  [{name, parentId?, sort}] (or one object) → {categories:[created, with id]}
        [Route("POST", "rest/api/warehouse/category")]
        private object PostCategories(ApiRequest r)
        {
            var items = Items(r);
            foreach (JObject c in items)
            {
                Require(c, "name");
                if (!IsEmpty(c["parentId"]) && !(ParseInt(c["parentId"]) is int pi && Categories.ContainsKey(pi)))
                    throw Invalid("parentId", $"Parent category '{Str(c["parentId"])}' not found.");
            }
            return new JObject { ["categories"] = new JArray(items.Select(c => { c.Remove("id"); return Store(Categories, c).DeepClone(); })) };
        }

        // GET rest/api/warehouse/attribute/ → {attributes:[{id, name, type, attributeFeatures:[{id, value}]}], totalCount, ...}
        [Route("GET", "rest/api/warehouse/attribute")]
        private object GetAttributes(ApiRequest r) => Page(r, "attributes", Attributes.Values.OrderBy(a => (int)a["id"]));

        // PUT rest/api/warehouse/product/attributes/  {attributes:[{id, productId, type, values:[{id, value}]}]}
        // → {attributes:[stored]}. Attribute and product must exist; a value id other than 0/null must be one of the
        // attribute's attributeFeatures, else the free-text value is kept. Stored in product.attributes (by id).
        [Route("PUT", "rest/api/warehouse/product/attributes")]
        private object PutProductAttributes(ApiRequest r)
        {
            JObject b = r.JsonObject();
            if (b["attributes"] is not JArray list) throw Invalid("attributes", "The attributes field is required.");
            foreach (JToken a in list)
            {
                if (!(ParseInt(a["id"]) is int ai && Attributes.TryGetValue(ai, out JObject attribute))) throw Invalid("attributes.id", $"Attribute '{Str(a["id"])}' not found.");
                Product(a["productId"], "attributes.productId");
                foreach (JToken v in a["values"] as JArray ?? new JArray())
                    if (ParseInt(v["id"]) is int vi && vi != 0 && !(attribute["attributeFeatures"] as JArray ?? new JArray()).Any(f => ParseInt(f["id"]) == vi))
                        throw Invalid("attributes.values.id", $"Attribute '{ai}' has no feature '{vi}'.");
            }
            foreach (JToken a in list)
            {
                JObject product = Product(a["productId"], "attributes.productId");
                var stored = product["attributes"] as JArray ?? (JArray)(product["attributes"] = new JArray());
                stored.Where(x => Str(x["id"]) == Str(a["id"])).ToList().ForEach(x => x.Remove());
                stored.Add(new JObject { ["id"] = a["id"], ["type"] = a["type"], ["values"] = a["values"] });
            }
            return new JObject { ["attributes"] = list };
        }

        // POST rest/api/media/  raw file bytes, Content-Type of the file → {uuid, name, type, expiresAt}
        [Route("POST", "rest/api/media")]
        private object PostMedia(ApiRequest r)
        {
            if (r.Body.Length == 0) throw Invalid("file", "The file is empty.");
            var file = new StoredFile { Uuid = Guid.NewGuid().ToString(), Name = "file", ContentType = r.ContentType ?? "application/octet-stream", Data = r.Body };
            Media[file.Uuid] = file;
            return new { uuid = file.Uuid, name = file.Name, type = file.ContentType, expiresAt = DateTime.Now.AddDays(1).ToString("s") };
        }

        // POST rest/api/warehouse/product/{id}/media/  {uuid} (an uploaded media) → {id, uuid}; kept in product.media
        [Route("POST", "rest/api/warehouse/product/{id}/media")]
        private object PostProductMedia(ApiRequest r)
        {
            JObject product = Product(r["id"], "id");
            JObject b = r.JsonObject();
            Require(b, "uuid");
            if (!Media.TryGetValue(Str(b["uuid"]), out StoredFile file)) throw Invalid("uuid", $"Media '{Str(b["uuid"])}' not found.");
            var media = product["media"] as JArray ?? (JArray)(product["media"] = new JArray());
            var entry = new JObject { ["id"] = media.Count + 1, ["uuid"] = file.Uuid, ["name"] = file.Name, ["type"] = file.ContentType };
            media.Add(entry);
            return new { id = (int)entry["id"], uuid = file.Uuid };
        }

        // POST rest/api/orders/  {platformId, originalCurrency, orderItems:[{originalName, quantity, originalPriceWithTax,
        // productId?, sku, ean, tax, unit, type}], status, paymentType, carrierAccount, originalAmountTotalWithTax,
        // orderedAt, addressCustomer, addressDelivery} → the stored order with id ("AL0000001"). A non-empty
        // orderItems[].productId must be a known product.
        [Route("POST", "rest/api/orders")]
        private object PostOrder(ApiRequest r)
        {
            JObject o = r.JsonObject();
            Require(o, "platformId", "originalCurrency", "orderItems");
            foreach (JToken item in o["orderItems"] as JArray ?? throw Invalid("orderItems", "orderItems must be an array."))
            {
                Require(item as JObject ?? throw Invalid("orderItems", "Order items must be objects."), "originalName", "quantity");
                Num(item["quantity"], "orderItems.quantity");
                Num(item["originalPriceWithTax"], "orderItems.originalPriceWithTax");
                if (!IsEmpty(item["productId"])) Product(item["productId"], "orderItems.productId");
            }
            string id = "AL" + NextId(Orders.Keys.Select(k => k.Substring(2))).ToString("D7", CultureInfo.InvariantCulture);
            o["id"] = id;
            o["createdAt"] = DateTime.Now.ToString("s");
            o["documents"] = new JArray();
            Orders[id] = o;
            return o;
        }

        private JObject Order(string id) => Orders.TryGetValue(id ?? "", out JObject o) ? o : throw Fail(404, "not_found", $"Order '{id}' not found.");

        // POST rest/api/orders/{id}/documents/  {media (uploaded uuid), type?, number?, idExternal?, priceWithTax?,
        // currency?} → {id}; kept in order.documents
        [Route("POST", "rest/api/orders/{id}/documents")]
        private object PostOrderDocument(ApiRequest r)
        {
            JObject order = Order(r["id"]);
            JObject d = r.JsonObject();
            Require(d, "media");
            if (!Media.ContainsKey(Str(d["media"]))) throw Invalid("media", $"Media '{Str(d["media"])}' not found.");
            var documents = (JArray)order["documents"];
            d["id"] = NextId(documents.Select(x => Str(x["id"])));
            documents.Add(d);
            return new { id = (int)d["id"] };
        }
    }
}
