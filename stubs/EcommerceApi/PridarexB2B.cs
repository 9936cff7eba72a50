// Replacement for the Pridarex B2B API used by the add-on's tests and example (prefix "/pridarex/",
// matching src/Api/ApiRequestSenderPridarexB2B.cs). Login: POST token with client_id/client_secret;
// every other call needs "Authorization: Bearer <token>". Success is HTTP 200 only; errors are non-200
// with {"msg", "message", "errors": {field: [texts]}} (Laravel-like, what the sender's checkApiError reads).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    public partial class PridarexB2B : Platform
    {
        public PridarexB2B() : base("pridarex") { Token = null; }

        public string ClientId { get; set; } = "b2b-client";
        public string ClientSecret { get; set; } = "b2b-secret";
        /// <summary>Product id → quantity (from products_quantities and products_quantities_mag).</summary>
        public Dictionary<string, decimal?> ProductQuantities { get; } = new();
        /// <summary>Product id → warehouse symbol → quantity (from products_quantities_mag).</summary>
        public Dictionary<string, Dictionary<string, decimal?>> ProductWarehouseQuantities { get; } = new();
        /// <summary>Product id → price.</summary>
        public Dictionary<string, decimal?> ProductPrices { get; } = new();
        /// <summary>The shop's customers, as addressed: by id ("15") or by the ERP id ("external-42").</summary>
        public HashSet<string> Customers { get; } = new();

        /// <summary>Customer id as addressed ("15" or "external-42") → the body stored by the last PUT.</summary>
        public Dictionary<string, JObject> CustomerProductPrices { get; } = new();
        /// <summary>Seeded statuses {id, name}.</summary>
        public List<JObject> OrderStatuses { get; } = new();
        /// <summary>Order id → order {id, status_id, ...}; change-status only accepts known orders.</summary>
        public Dictionary<string, JObject> Orders { get; } = new();

        public JObject AddOrderStatus(string id, string name) { lock (Sync) { var s = new JObject { ["id"] = id, ["name"] = name }; OrderStatuses.Add(s); return s; } }

        public JObject AddOrder(string id, string statusId = null)
        {
            lock (Sync) { var o = new JObject { ["id"] = id, ["status_id"] = statusId }; Orders[id] = o; return o; }
        }

        protected override int ValidationStatus => 422;

        protected override void Authorize(ApiRequest request)
        {
            if (!IsValidToken(request.Bearer)) throw Fail(401, "Unauthenticated.", "Brak lub nieprawidłowy token dostępu.");
        }

        protected override ApiResult Error(ApiException e)
        {
            // Laravel-like: a general text in msg/message, the details per field in errors.
            var body = e.Code == "validation_error"
                ? new JObject { ["msg"] = "Błąd walidacji.", ["message"] = "Przesłane dane są nieprawidłowe." }
                : new JObject { ["msg"] = e.Code, ["message"] = e.Message };
            if (e.Details != null) body["errors"] = e.Details;
            return ApiResult.Json(body, e.Status);
        }

        // POST token  {client_id, client_secret} → {access_token, token_type:"Bearer", expires_in}
        [Route("POST", "token", Anonymous = true)]
        private object PostToken(ApiRequest r)
        {
            JObject b = r.JsonObject();
            Require(b, "client_id", "client_secret");
            if (Str(b["client_id"]) != ClientId || Str(b["client_secret"]) != ClientSecret)
                throw Fail(401, "Unauthorized", "Nieprawidłowy client_id lub client_secret.");
            return new { access_token = NewToken(), token_type = "Bearer", expires_in = 3600 };
        }

        // PUT admin/products-quantities  {products_quantities:{id:qty}, products_quantities_mag:[{id, quantity,
        // warehouses:[{symbol, quantity}]}]} (at least one non-empty) → JSON string
        [Route("PUT", "admin/products-quantities")]
        private object PutProductsQuantities(ApiRequest r)
        {
            JObject b = r.JsonObject();
            var flat = b["products_quantities"] as JObject;
            var mag = b["products_quantities_mag"] as JArray;
            if ((flat == null || !flat.HasValues) && (mag == null || mag.Count == 0))
                throw Invalid("products_quantities", "Podaj products_quantities lub products_quantities_mag.");
            int count = 0;
            foreach (JProperty p in flat?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                ProductQuantities[p.Name] = Num(p.Value, "products_quantities." + p.Name);
                count++;
            }
            foreach (JToken item in mag ?? new JArray())
            {
                string id = Str(item["id"]) ?? throw Invalid("products_quantities_mag.id", "Pole id jest wymagane.");
                ProductQuantities[id] = Num(item["quantity"], "products_quantities_mag.quantity");
                var warehouses = ProductWarehouseQuantities[id] = new Dictionary<string, decimal?>();
                foreach (JToken w in item["warehouses"] as JArray ?? new JArray())
                    warehouses[Str(w["symbol"]) ?? throw Invalid("products_quantities_mag.warehouses.symbol", "Pole symbol jest wymagane.")] =
                        Num(w["quantity"], "products_quantities_mag.warehouses.quantity");
                count++;
            }
            return $"Zaktualizowano stany produktów: {count}.";
        }

        // PUT admin/products-prices  {products_prices:{id:price}} → JSON string
        [Route("PUT", "admin/products-prices")]
        private object PutProductsPrices(ApiRequest r)
        {
            JObject b = r.JsonObject();
            if (b["products_prices"] is not JObject prices || !prices.HasValues)
                throw Invalid("products_prices", "Pole products_prices jest wymagane.");
            foreach (JProperty p in prices.Properties())
                ProductPrices[p.Name] = Num(p.Value, "products_prices." + p.Name) ?? throw Invalid("products_prices." + p.Name, "Cena jest wymagana.");
            return $"Zaktualizowano ceny produktów: {prices.Count}.";
        }

        // PUT admin/customers/product-prices/{id}  (id = shop id or "external-<erp id>")
        // {products_prices:[{id, customer_price, discount_percent}], product_groups_prices:[{name, discount_percent}]}
        // → JSON string; the body replaces the customer's previous one.
        [Route("PUT", "admin/customers/product-prices/{id}")]
        private object PutCustomerProductPrices(ApiRequest r)
        {
            if (!Customers.Contains(r["id"])) throw Fail(404, "Not found", $"Nie znaleziono klienta '{r["id"]}'.");
            JObject b = r.JsonObject();
            if (b["products_prices"] is not JArray prices) throw Invalid("products_prices", "Pole products_prices jest wymagane.");
            foreach (JToken p in prices)
            {
                if (Str(p["id"]) == null) throw Invalid("products_prices.id", "Pole id jest wymagane.");
                Num(p["customer_price"], "products_prices.customer_price");
                Num(p["discount_percent"], "products_prices.discount_percent");
            }
            foreach (JToken g in b["product_groups_prices"] as JArray ?? new JArray())
            {
                if (Str(g["name"]) == null) throw Invalid("product_groups_prices.name", "Pole name jest wymagane.");
                Num(g["discount_percent"], "product_groups_prices.discount_percent");
            }
            CustomerProductPrices[r["id"]] = b;
            return $"Zapisano ceny indywidualne klienta '{r["id"]}': {prices.Count}.";
        }

        // GET admin/order-statuses?all=1 → bare array [{id, name}]
        [Route("GET", "admin/order-statuses")]
        private object GetOrderStatuses(ApiRequest r) => OrderStatuses;

        // PUT admin/orders/change-status  {order_ids:["1","2"], status_id:"5"} → JSON string.
        // Unknown status → 422; unknown order ids → 404 (nothing changed).
        [Route("PUT", "admin/orders/change-status")]
        private object PutOrdersChangeStatus(ApiRequest r)
        {
            JObject b = r.JsonObject();
            Require(b, "order_ids", "status_id");
            string statusId = Str(b["status_id"]);
            JObject status = OrderStatuses.FirstOrDefault(s => Str(s["id"]) == statusId)
                ?? throw Invalid("status_id", $"Nie znaleziono statusu zamówienia o ID '{statusId}'.");
            List<string> ids = (b["order_ids"] as JArray ?? new JArray(b["order_ids"])).Select(Str).ToList();
            List<string> unknown = ids.Where(id => id == null || !Orders.ContainsKey(id)).ToList();
            if (unknown.Count > 0)
                throw Fail(404, "Not found", $"Nie znaleziono zamówień o ID: {string.Join(", ", unknown)}.", new JObject { ["order_ids"] = new JArray(unknown) });
            foreach (string id in ids)
            {
                Orders[id]["status_id"] = statusId;
                Orders[id]["status"] = status["name"];
            }
            return $"Zmieniono status zamówień: {ids.Count}.";
        }
    }
}
