/*
 * Supported e-commerce platforms, each with the caption shown in the UI.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum EcommerceType
    {
        [Caption("Baselinker")]
        Baselinker,

        [Caption("Shoper")]
        Shoper,

        [Caption("PrestaShop")]
        PrestaShop,

        [Caption("WooCommerce")]
        WooCommerce,

        [Caption("Magento")]
        Magento,

        [Caption("Pridarex B2B")]
        PridarexB2B,

        [Caption("Sellasist")]
        Sellasist,

        [Caption("Apilo")]
        Apilo,

        [Caption("Allegro")]
        Allegro,

        [Caption("eBay")]
        Ebay,

        /// <summary>
        /// The caption reads Custom01 while the member is Lansator, so the UI text and the code
        /// name differ; match on the member, not the caption.
        /// </summary>
        [Caption("Custom01")]
        Lansator,

        [Caption("TrisoSHOP")]
        TrisoShop,

        [Caption("SellRocket")]
        SellRocket,
    }
}
