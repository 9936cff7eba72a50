using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Responses;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public partial class ConfigOrderStatus
    {
        /// <summary>
        /// The statuses that orders of the account can be given, for the status change dialog: the shop's
        /// list for Pridarex B2B, empty for the other types (the change is not available for them).
        /// </summary>
        public static List<IHaveIdAndName> GetStatusesListByType(ConfigAccount configAccount)
        {
            switch (configAccount.Type)
            {
                case EcommerceType.PridarexB2B:
                    return ApiRequestSenderPridarexB2B.OrderStatusGetList(configAccount).Cast<IHaveIdAndName>().ToList();
                default:
                    return new List<IHaveIdAndName>();
            }
        }
    }
}
