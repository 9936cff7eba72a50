using Soneta.Business;
using Soneta.Business.App;

namespace telverio.EcommerceSync.UI.Models.Tools
{
    /// <summary>
    /// The add-on's global settings, read from the host's configuration store (node "EcommerceSync").
    /// </summary>
    public static class TellatroConfig
    {
        public const string Node = "EcommerceSync";

        private static string get(Session session, string name, string defaultValue = "") => Configuration.GetValue(session, Node, name, defaultValue);

        private static bool getBool(Session session, string name) => get(session, name) == "1";

        public static bool GetLogiEnable(Session session) => getBool(session, "LogiEnable");

        public static string GetLogiDirPath(Session session) => get(session, "LogiDirPath");

        /// <summary>Name of the document feature that keeps the type of the account the document came from.</summary>
        public static string GetDokFeatureAccountType(Session session) => get(session, "DokFeatureAccountType");

        /// <summary>Name of the document feature that keeps the name of the account the document came from.</summary>
        public static string GetDokFeatureAccountName(Session session) => get(session, "DokFeatureAccountName");

        /// <summary>True when the logged-in operator is the one named as the service operator.</summary>
        public static bool IsServiceOperator(Session session) => session.Login.Operator == get(session, "ServiceOperator", "Administrator");

        public static bool GetWariantEnable(Session session) => getBool(session, "WariantEnable");

        /// <summary>True: variants are the host's own variants of goods; false: they are marked by features.</summary>
        public static bool GetWariantTellatroEnable(Session session) => getBool(session, "WariantTellatroEnable");

        public static string GetWariantFeatureWariantowy(Session session) => get(session, "WariantFeatureWariantowy");

        public static string GetWariantFeatureGlowny(Session session) => get(session, "WariantFeatureGlowny");

        public static string GetWariantFeatureKod(Session session) => get(session, "WariantFeatureKod");

        public static bool GetIsOss(Session session) => getBool(session, "IsOss");

        /// <summary>Name of the goods feature that keeps the OSS VAT rates as XML.</summary>
        public static string GetOssFeature(Session session) => get(session, "OssFeature");
    }
}
