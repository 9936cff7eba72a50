/*
 * Holds two models of product parameters. TowarExtraFieldParameter pairs a product with one
 * feature name and type; it returns the raw feature value and converts incoming values by that
 * type before storing them. TowarExtraFieldParameterJson is a name and value pair kept in a JSON
 * array inside one product feature, whose name comes from the account configuration.
 * GetFromTowarFeature deserializes and sorts that list and attaches the session, and
 * SaveToTowarFeature serializes the whole list back into the same feature.
 */
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Towary;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public class TowarExtraFieldParameter : ISessionable
    {
        public TowarExtraFieldParameter(Session session, Towar towar, KeyValuePair<string, FeatureTypeNumber> feature)
        {
            Session = session;
            Towar = towar;
            FeatureName = feature.Key;
            FeatureTypeNumber = feature.Value;
        }

        #region Interfaces

        public Session Session { get; }
        #endregion

        #region Properties
        public Towar Towar { get; }
        public FeatureTypeNumber FeatureTypeNumber { get; }
        public string FeatureName { get; }
        public object FeatureValue
        {
            get
            {
                return Towar.Features[FeatureName];
            }
            set
            {
                object _value = null;
                // The incoming value is turned into text first and then parsed by ToolsModel for
                // Currency, Integer and Real features, so both numbers and strings are accepted as
                // input; every other type is stored as its text form.
                switch (FeatureTypeNumber)
                {
                    case FeatureTypeNumber.Currency:
                        _value = ToolsModel.ParseStringToDecimal(value.ToString());
                        break;
                    case FeatureTypeNumber.Integer:
                        _value = ToolsModel.ParseStringToInt(value.ToString());
                        break;
                    case FeatureTypeNumber.Real:
                        _value = ToolsModel.ParseStringToDouble(value.ToString());
                        break;
                    default:
                        _value = value.ToString();
                        break;
                }
                Towar.Features[this.FeatureName] = _value;
            }
        }
        #endregion
    }

    [Caption("Parametr")]
    public class TowarExtraFieldParameterJson : ISessionable
    {
        private string _name;
        private string _value;

        public TowarExtraFieldParameterJson(Session session)
        {
            Session = session;
        }

        [JsonIgnore]
        public Session Session { get; set; }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                // The null check lets the setters run while Session is unset, as on instances
                // filled during deserialization, before GetFromTowarFeature attaches the session.
                Session?.InvokeChanged();
            }
        }

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                Session?.InvokeChanged();
            }
        }

        public static List<TowarExtraFieldParameterJson> GetFromTowarFeature(Towar towar, ConfigAccount configAccount)
        {
            var output = new List<TowarExtraFieldParameterJson>();
            try
            {
                if (string.IsNullOrEmpty(configAccount.TowaryFeatureParametersJson)) return output;
                var json = towar.Features.GetString(configAccount.TowaryFeatureParametersJson);
                if (string.IsNullOrEmpty(json)) return output;
                // Parameters are sorted by Name with the default string comparison, so the
                // returned order need not follow the order stored in the JSON.
                output = JsonConvert
                    .DeserializeObject<List<TowarExtraFieldParameterJson>>(json)
                    .OrderBy(p => p.Name)
                    .ToList();

                foreach (var parameter in output) parameter.Session = towar.Session;
            }
            catch (Exception ex)
            {
                // Any failure, such as malformed JSON, is logged against the configuration's
                // session, and the method still returns a list, normally the empty one.
                var currentMethod = MethodBase.GetCurrentMethod();
                ToolsModel.SaveLog(null, null, configAccount.Session, 2, currentMethod.Name, ex);
            }

            return output;
        }

        public static void SaveToTowarFeature(Towar towar, ConfigAccount configAccount, List<TowarExtraFieldParameterJson> parameters)
        {
            if (string.IsNullOrEmpty(configAccount.TowaryFeatureParametersJson)) return;
            // Session is left out of the JSON by JsonIgnore, so only Name and Value are written.
            // The feature assignment and Commit both run inside the object returned by
            // Logout(true).
            using (var t = towar.Session.Logout(true))
            {
                towar.Features[configAccount.TowaryFeatureParametersJson] = JsonConvert.SerializeObject(parameters);
                t.Commit();
            }
        }
    }
}
