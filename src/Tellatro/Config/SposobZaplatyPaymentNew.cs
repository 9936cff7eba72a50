using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// Shop payment method mapped to the name of the payment method (sposób zapłaty) of the
    /// documents.
    /// </summary>
    public class SposobZaplatyPaymentNew : ISessionable
    {
        public SposobZaplatyPaymentNew(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        /// <summary>
        /// Reads one payment method per child element of SposobyZaplatyPaymentNew. An account
        /// without that element yields an empty list.
        /// </summary>
        public static List<SposobZaplatyPaymentNew> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList sposobyZaplatyPaymentNewNodesList = accountNode.SelectNodes("SposobyZaplatyPaymentNew/*");
            List<SposobZaplatyPaymentNew> sposobyZaplatyPaymentNew = new List<SposobZaplatyPaymentNew>();
            foreach (XmlNode sposobZaplatyPaymentNewNode in sposobyZaplatyPaymentNewNodesList)
            {
                sposobyZaplatyPaymentNew.Add(new SposobZaplatyPaymentNew(session));
            }
            return sposobyZaplatyPaymentNew;
        }
    }
}
