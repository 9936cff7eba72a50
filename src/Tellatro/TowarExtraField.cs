/*
 * Exposes one product's extra field through two configurable feature names, a main one and an
 * export one, and handles both the same way. Each value is read as text, with list-of-strings
 * features joined by a comma and space, and is written back only when the feature's definition has
 * the Text type. The type comes from the definition whose name matches among the product's feature
 * definitions. The list getters return the dictionary values defined for a feature, or null.
 */
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Handel;
using Soneta.Towary;
using Soneta.Types;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public class TowarExtraField : ISessionable
    {
        public TowarExtraField(Session session, Towar towar)
        {
            Session = session;
            Towar = towar;
        }

        #region Interfaces

        public Session Session { get; }
        #endregion

        #region Properties
        public Towar Towar { get; }
        public string ExtraFieldId { get; set; }
        public string ExtraFieldName { get; set; }
        public string ExtraFieldFeature { get; set; }
        public string ExtraFieldFeatureExport { get; set; }
        private FeatureTypeNumber? extraFieldFeatureType
        {
            get
            {
                // The definition is looked up again on every access, so no type is cached. The
                // result is null when the name is empty or no definition matches, and comparing
                // that null with an enum value is always false.
                return string.IsNullOrEmpty(ExtraFieldFeature) ? null : Towar.Features.Definitions.Cast<FeatureDefinition>().Where(fd => fd.Name == ExtraFieldFeature).FirstOrDefault()?.TypeNumber;
            }
        }
        private FeatureTypeNumber? extraFieldFeatureExportType
        {
            get
            {
                return string.IsNullOrEmpty(ExtraFieldFeatureExport) ? null : Towar.Features.Definitions.Cast<FeatureDefinition>().Where(fd => fd.Name == ExtraFieldFeatureExport).FirstOrDefault()?.TypeNumber;
            }
        }

        public string FeatureValue
        {
            get
            {
                if (string.IsNullOrEmpty(ExtraFieldFeature))
                {
                    return null;
                }
                else
                {
                    // List-of-strings features are read as an array and joined with ", ";
                    // every other type is read as a string.
                    if (extraFieldFeatureType == FeatureTypeNumber.ListOfStrings)
                    {
                        return string.Join(", ", Towar.Features.GetArray(ExtraFieldFeature).Cast<object>());
                    }
                    else
                    {
                        return Towar.Features.GetString(ExtraFieldFeature);
                    }
                }

            }
            set
            {
                if (!string.IsNullOrEmpty(ExtraFieldFeature))
                {
                    // Writes are dropped silently for any type other than Text, including when no
                    // definition was found, so a list or numeric feature keeps its current value.
                    if (extraFieldFeatureType == FeatureTypeNumber.Text)
                    {
                        Towar.Features[ExtraFieldFeature] = value;
                    }
                }
            }
        }
        public string[] GetListFeatureValue()
        {
            return getListFeatureValue(ExtraFieldFeature);
        }
        public string FeatureExportValue
        {
            get
            {
                if (string.IsNullOrEmpty(ExtraFieldFeatureExport))
                {
                    return null;
                }
                else
                {
                    if (extraFieldFeatureExportType == FeatureTypeNumber.ListOfStrings)
                    {
                        return string.Join(", ", Towar.Features.GetArray(ExtraFieldFeatureExport).Cast<object>());
                    }
                    else
                    {
                        return Towar.Features.GetString(ExtraFieldFeatureExport);
                    }
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(ExtraFieldFeatureExport))
                {
                    if (extraFieldFeatureExportType == FeatureTypeNumber.Text)
                    {
                        Towar.Features[ExtraFieldFeatureExport] = value;
                    }
                }
            }
        }
        public string[] GetListFeatureExportValue()
        {
            return getListFeatureValue(ExtraFieldFeatureExport);
        }
        public bool IsReadOnlyFeatureExportValue()
        {
            // A null type, from an empty name or a missing definition, also counts as read-only,
            // which matches the setter writing only Text features.
            return extraFieldFeatureExportType != FeatureTypeNumber.Text;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the definition from the session's product feature definitions rather than from the
        /// product, and returns its dictionary values in dictionary order. An empty name, a missing
        /// definition, or an absent or empty dictionary all give null, never an empty array.
        /// </summary>
        private string[] getListFeatureValue(string featureName)
        {
            if (!string.IsNullOrEmpty(featureName))
            {
                HandelModule module = HandelModule.GetInstance(Session);
                FeatureDefinition fd = module.Towary.Towary.FeatureDefinitions[featureName, false];
                if (fd != null && fd.DictionaryList != null && fd.DictionaryList.Count > 0)
                {
                    var lista = fd.DictionaryList.Cast<DictionaryItem>().ToList();
                    return lista.Select(di => di.Value).ToArray();
                }
            }
            return null;
        }
        #endregion
    }
}
