/*
 * Wraps one product (Towar) together with the names of two of its features configured for a
 * warehouse, and reads or writes those features' values through the names. The quantity feature is
 * read as a double and the location feature as a string. When a feature name is empty, reads give
 * 0 or an empty string and writes are skipped, so the wrapper never indexes Features with an empty
 * name.
 */
using Soneta.Business;
using Soneta.Towary;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public class TowarBaselinkerWarehouse : ISessionable
    {
        public TowarBaselinkerWarehouse(Session session, Towar towar)
        {
            Session = session;
            Towar = towar;
        }

        #region Interfaces

        public Session Session { get; }
        #endregion

        #region Properties
        public Towar Towar { get; }
        public string WarehouseTypeId { get; set; }
        public string WarehouseName { get; set; }
        public string FeatureIloscExport { get; set; }
        public string FeatureWarehouseLocation { get; set; }
        public double FeatureValueIloscExport
        {
            get
            {
                return string.IsNullOrEmpty(FeatureIloscExport) ? 0 : Towar.Features.GetDouble(FeatureIloscExport);
            }
        }
        public string FeatureValueWarehouseLocation
        {
            get
            {
                return string.IsNullOrEmpty(FeatureWarehouseLocation) ? string.Empty : Towar.Features.GetString(FeatureWarehouseLocation);
            }
            set
            {
                if (!string.IsNullOrEmpty(FeatureWarehouseLocation))
                {
                    Towar.Features[FeatureWarehouseLocation] = value;
                }
            }
        }
        #endregion
    }
}
