// Replacement for the Baselinker API used by the add-on's tests and example (prefix "/baselinker/"; the
// account's ApiEntryPoint is "http://127.0.0.1:PORT/baselinker/"). As the public API: one endpoint
// POST connector.php with form fields "method" and "parameters" (JSON) and the header "X-BLToken".
// Each API method is a route "connector.php/<method>", so more methods are added like any other route.
// Answers are HTTP 200: {"status":"SUCCESS", ...} or {"status":"ERROR","error_code","error_message"}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    public partial class Baselinker : Platform
    {
        public Baselinker() : base("baselinker") { }

        /// <summary>Seeded invoice series {id, type, name, format, export_affiliation}.</summary>
        public List<JObject> Series { get; } = new();
        /// <summary>Seeded order statuses {id, name, name_for_customer}; when any are seeded, addOrder checks order_status_id.</summary>
        public List<JObject> OrderStatuses { get; } = new();
        /// <summary>Orders by order_id: the addOrder parameters plus order_id, date_confirmed, order_source, and setOrderFields changes.</summary>
        public Dictionary<int, JObject> Orders { get; } = new();
        /// <summary>Invoices by invoice_id: {invoice_id, order_id, series_id, number, date_add}.</summary>
        public Dictionary<int, JObject> Invoices { get; } = new();

        public JObject AddSeries(int id, string name, string type = "INVOICE", string format = "%N/%M/%Y")
        {
            lock (Sync) { var s = new JObject { ["id"] = id, ["type"] = type, ["name"] = name, ["format"] = format, ["export_affiliation"] = "" }; Series.Add(s); return s; }
        }

        public JObject AddOrderStatus(int id, string name)
        {
            lock (Sync) { var s = new JObject { ["id"] = id, ["name"] = name, ["name_for_customer"] = name }; OrderStatuses.Add(s); return s; }
        }

        public JObject AddOrder(object order)
        {
            lock (Sync)
            {
                JObject o = ToJObject(order);
                int id = ParseInt(o["order_id"]) ?? NextId(Orders.Keys.Append(1000000));
                WithId(o, "order_id", id);
                Orders[id] = o;
                return o;
            }
        }

        protected override string RoutingPath(ApiRequest request) =>
            request.Path.Equals("connector.php", StringComparison.OrdinalIgnoreCase) ? "connector.php/" + request.Form()["method"] : request.Path;

        protected override void Authorize(ApiRequest request)
        {
            if (!IsValidToken(request.Headers["X-BLToken"])) throw Fail(200, "ERROR_BAD_TOKEN", "Invalid user token");
        }

        private static readonly Dictionary<string, string> codes = new()
        {
            ["not_found"] = "ERROR_UNKNOWN_METHOD", ["method_not_allowed"] = "ERROR_UNKNOWN_METHOD",
            ["validation_error"] = "ERROR_EMPTY_PARAMETER", ["invalid_body"] = "ERROR_PARAMETERS_FORMAT", ["internal_error"] = "ERROR_INTERNAL",
        };

        protected override ApiResult Error(ApiException e) =>
            ApiResult.Json(new JObject { ["status"] = "ERROR", ["error_code"] = codes.TryGetValue(e.Code, out string c) ? c : e.Code, ["error_message"] = e.Message });

        private static JObject Params(ApiRequest r)
        {
            string text = r.Form()["parameters"];
            if (string.IsNullOrEmpty(text)) return new JObject();
            try { return ParseJson(text) as JObject ?? throw new JsonReaderException("not an object"); }
            catch (JsonException e) { throw Fail(200, "ERROR_PARAMETERS_FORMAT", "Parameters must be a JSON object: " + e.Message); }
        }

        private static JObject Success(JObject data)
        {
            data.AddFirst(new JProperty("status", "SUCCESS"));
            return data;
        }

        private JObject Order(JToken id) =>
            ParseInt(id) is int i && Orders.TryGetValue(i, out JObject o) ? o : throw Fail(200, "ERROR_ORDER_NOT_FOUND", $"Order '{Str(id)}' not found");

        // getSeries {} → {series:[{id, type, name, format, export_affiliation}]}
        [Route("POST", "connector.php/getSeries")]
        private object GetSeries(ApiRequest r) => Success(new JObject { ["series"] = JArray.FromObject(Series) });

        // addOrder {order_status_id, date_add (unix), currency, email, phone, delivery_*, invoice_*, payment_method,
        // payment_method_cod, extra_field_1/2, custom_extra_fields, products:[{name, quantity, price_brutto, ...}]}
        // → {order_id}. order_status_id and date_add are required; products need name and quantity.
        [Route("POST", "connector.php/addOrder")]
        private object AddOrderMethod(ApiRequest r)
        {
            JObject p = Params(r);
            Require(p, "order_status_id", "date_add");
            if (OrderStatuses.Count > 0 && !OrderStatuses.Any(s => Str(s["id"]) == Str(p["order_status_id"])))
                throw Fail(200, "ERROR_STATUS_ID", $"Order status '{Str(p["order_status_id"])}' does not exist");
            if (ParseInt(p["date_add"]) == null) throw Fail(200, "ERROR_DATE_ADD", "date_add must be a unix timestamp");
            foreach (JToken product in p["products"] as JArray ?? new JArray())
            {
                Require(product as JObject ?? new JObject(), "name", "quantity");
                Num(product["quantity"], "products.quantity");
                Num(product["price_brutto"], "products.price_brutto");
            }
            p["date_confirmed"] = p["date_add"];
            p["order_source"] = "personal";
            p.Remove("order_id");
            int id = (int)AddOrder(p)["order_id"];
            return Success(new JObject { ["order_id"] = id });
        }

        // addInvoice {order_id, series_id} → {invoice_id}. Order and series must exist; one invoice per order.
        [Route("POST", "connector.php/addInvoice")]
        private object AddInvoice(ApiRequest r)
        {
            JObject p = Params(r);
            Require(p, "order_id", "series_id");
            JObject order = Order(p["order_id"]);
            JObject series = Series.FirstOrDefault(s => Str(s["id"]) == Str(p["series_id"]))
                ?? throw Fail(200, "ERROR_SERIES_NOT_FOUND", $"Invoice series '{Str(p["series_id"])}' not found");
            if (Invoices.Values.Any(i => Str(i["order_id"]) == Str(order["order_id"])))
                throw Fail(200, "ERROR_INVOICE_EXISTS", $"Order '{Str(order["order_id"])}' already has an invoice");
            int id = NextId(Invoices.Keys);
            DateTime now = DateTime.Now;
            int inSeries = Invoices.Values.Count(i => Str(i["series_id"]) == Str(series["id"])) + 1;
            string number = (Str(series["format"]) ?? "%N").Replace("%N", inSeries.ToString()).Replace("%M", now.ToString("MM")).Replace("%Y", now.ToString("yyyy"));
            Invoices[id] = new JObject
            {
                ["invoice_id"] = id, ["order_id"] = order["order_id"], ["series_id"] = series["id"], ["number"] = number,
                ["date_add"] = new DateTimeOffset(now).ToUnixTimeSeconds(),
            };
            return Success(new JObject { ["invoice_id"] = id });
        }

        // setOrderFields {order_id, admin_comments?, extra_field_1?, extra_field_2?} → {}. Given fields replace the stored ones.
        [Route("POST", "connector.php/setOrderFields")]
        private object SetOrderFields(ApiRequest r)
        {
            JObject p = Params(r);
            Require(p, "order_id");
            JObject order = Order(p["order_id"]);
            foreach (JProperty f in p.Properties().Where(f => f.Name != "order_id"))
            {
                order[f.Name] = f.Value;
            }
            return Success(new JObject());
        }
    }
}
