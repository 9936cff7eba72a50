/*
 * Builds the Baselinker import order statuses of one account from its XML configuration node. For
 * each child element of the statuses element for the given suffix, one status is created. "Fv"
 * gives a ConfigBaselinkerImportOrderStatusFv and "Par" a ConfigBaselinkerImportOrderStatusPar,
 * each holding only the session.
 */
using Soneta.Business;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Baselinker order status whose invoices (Fv) or receipts (Par) are imported.
    /// </summary>
    public abstract class ConfigBaselinkerImportOrderStatus : ISessionable
    {
        /// <summary>
        /// Protected, so only the Fv and Par subclasses create instances.
        /// </summary>
        protected ConfigBaselinkerImportOrderStatus(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// GetFromXmlFile never sets this, so it stays null after reading.
        /// </summary>
        public ConfigAccount ConfigAccount { get; set; }

        /// <summary>
        /// Reads one status per child element of ConfigBaselinkerImportOrderStatuses + suffix
        /// ("Fv" or "Par"); the elements are ConfigBaselinkerImportOrderStatusFv or ...Par. An
        /// account without that element yields an empty list.
        /// </summary>
        public static List<object> GetFromXmlFile(Session session, XmlNode accountNode, string suffix)
        {
            XmlNodeList configBaselinkerImportOrderStatusesNodesList = accountNode.SelectNodes("ConfigBaselinkerImportOrderStatuses" + suffix + "/*");
            List<object> configBaselinkerImportOrderStatuses = new List<object>();
            foreach (XmlNode configBaselinkerImportOrderStatusNode in configBaselinkerImportOrderStatusesNodesList)
            {
                ConfigBaselinkerImportOrderStatus configBaselinkerImportOrderStatus;
                // The suffix is checked inside the loop, so an unknown suffix throws only when a
                // child element exists; with none, an empty list is returned.
                switch (suffix)
                {
                    case "Fv":
                        configBaselinkerImportOrderStatus = new ConfigBaselinkerImportOrderStatusFv(session);
                        break;
                    case "Par":
                        configBaselinkerImportOrderStatus = new ConfigBaselinkerImportOrderStatusPar(session);
                        break;
                    default:
                        throw new ArgumentException($"Nieznany rodzaj statusów importu: '{suffix}'.", nameof(suffix));
                }
                // Items are stored as object, so callers must cast them back.
                configBaselinkerImportOrderStatuses.Add(configBaselinkerImportOrderStatus);
            }
            return configBaselinkerImportOrderStatuses;
        }
    }

    public class ConfigBaselinkerImportOrderStatusFv : ConfigBaselinkerImportOrderStatus
    {
        public ConfigBaselinkerImportOrderStatusFv(Session session) : base(session)
        {
        }
    }

    public class ConfigBaselinkerImportOrderStatusPar : ConfigBaselinkerImportOrderStatus
    {
        public ConfigBaselinkerImportOrderStatusPar(Session session) : base(session)
        {
        }
    }
}
