/*
 * Tests ConfigAccount.GetFromXmlFile against accounts XML stored in the host's configuration. They
 * check how flags, numbers and dates are parsed, which defaults fill missing settings, and how
 * child lists get linked back to their account. They also cover a bad number, which fails the
 * whole load, and text that is not XML, which gives an empty list.
 */
using System;
using System.Linq;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Tellatro;
using Xunit;

namespace EcommerceSync.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void LoaderReadsAccountsWithDefaultsAndChildLists()
        {
            using var host = new TestHost();
            // BL has no Type and sets flags to "1" or "0"; Shop writes IsActive as "true" and sets
            // none of the other flags, so their defaults show.
            host.SetConfig(XmlTools.ConfigAccountsName, @"<Accounts>
  <Account><Name>BL</Name><IsActive>1</IsActive><ApiLimit>5</ApiLimit><IsSandbox>0</IsSandbox>
    <ConfigOrderStatuses><ConfigOrderStatus><StatusId>7</StatusId></ConfigOrderStatus></ConfigOrderStatuses>
    <ConfigBaselinkerImportOrderStatusesFv><Item><StatusId>3</StatusId></Item></ConfigBaselinkerImportOrderStatusesFv>
  </Account>
  <Account><Name>Shop</Name><Type>Shoper</Type><IsActive>true</IsActive><ZoPobierzOdDaty>2024-03-05</ZoPobierzOdDaty></Account>
</Accounts>");

            var accounts = ConfigAccount.GetFromXmlFile(host.Session);

            Assert.Equal(new[] { "BL", "Shop" }, accounts.Select(a => a.Name));
            ConfigAccount bl = accounts[0], shop = accounts[1];
            // An account with no Type element loads as Baselinker.
            Assert.Equal(EcommerceType.Baselinker, bl.Type);
            Assert.Equal(EcommerceType.Shoper, shop.Type);
            // Only "1" is true; an empty "empty means true" setting loads as true.
            Assert.True(bl.IsActive);
            Assert.False(shop.IsActive);
            Assert.False(bl.IsSandbox);
            Assert.True(shop.IsSandbox);
            // Neither account sets this flag, yet it is true for the Baselinker account and false
            // for the Shoper one, so its default depends on the type.
            Assert.True(bl.BaselinkerIsProductNewApi);
            Assert.False(shop.BaselinkerIsProductNewApi);
            Assert.True(shop.TowaryCzySyncExportLokalizacja);
            // Numeric and text defaults.
            Assert.Equal(5, bl.ApiLimit);
            // ApiLimit 5 is read when given; otherwise it defaults to 100.
            Assert.Equal(100, shop.ApiLimit);
            Assert.Equal(630, shop.ApiLimitExceededDelaySeconds);
            Assert.Equal(1000, shop.TowaryMasowyEksportPaczka);
            Assert.Equal("admin", shop.ApiAdminDirectory);
            Assert.Equal(new Date(2024, 3, 5), shop.ZoPobierzOdDaty);
            Assert.Equal(new Date(2021, 1, 1), bl.ZoPobierzOdDaty);
            // Child lists with back-links; a missing container is an empty list.
            Assert.Equal("7", bl.ConfigOrderStatuses.Single().GetStatusId);
            // The child keeps a reference to the very account instance that owns it, not to a
            // copy.
            Assert.Same(bl, bl.ConfigOrderStatuses[0].ConfigAccount);
            // This list uses plain Item elements inside its container and is still linked back to
            // its account.
            Assert.Same(bl, bl.ConfigBaselinkerImportOrderStatusesFv.Single().ConfigAccount);
            Assert.Empty(shop.ConfigOrderStatuses);
            Assert.Empty(shop.ConfigExportFvTemplates);
        }

        /// <summary>
        /// In the first case only account A's ApiLimit is bad, but the load still throws and valid
        /// account B is not returned either.
        /// </summary>
        [Theory]
        [InlineData("<Accounts><Account><Name>A</Name><ApiLimit>abc</ApiLimit></Account><Account><Name>B</Name></Account></Accounts>", true)]
        [InlineData("not xml", false)]
        public void LoaderFailsWholeOnBadNumberAndIsEmptyWithoutXml(string xml, bool throws)
        {
            using var host = new TestHost();
            // The same config key is used for both cases, so only the stored text differs.
            host.SetConfig(XmlTools.ConfigAccountsName, xml);

            if (throws)
                Assert.Throws<FormatException>(() => ConfigAccount.GetFromXmlFile(host.Session));
            else
                Assert.Empty(ConfigAccount.GetFromXmlFile(host.Session));
        }
    }
}
