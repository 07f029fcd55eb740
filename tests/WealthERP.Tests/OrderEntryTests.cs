/*
 * xUnit journeys against the client, admin and noacl test apps. They check both the rendered HTML
 * and the MF_ORDER rows read through sqlite3. Forms are built from name/value arrays that
 * OrderEntryPage.Post merges, with later arrays overriding earlier ones.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WealthERP.Tests;

public class OrderEntryTests
{
    /// <summary>
    /// A complete purchase form; arrays posted after it override its fields.
    /// </summary>
    private static readonly string[] Purchase = { "ddlExchange", "1", "txtAMCCode", "ALPHA", "txtSchemeCode", "EQ",
        "hidOption", "G", "ddlTransType", "P", "ddlAllocationMode", "P", "txtFolioNo", "1234567", "txtAmount", "6000" };
    private static readonly string[] Redeem = { "ddlTransType", "R" };
    /// <summary>
    /// An image button posts its click coordinates as .x and .y. Submit previews the order and
    /// Confirm stores it.
    /// </summary>
    private static readonly string[] Submit = { "imgSubmit.x", "1", "imgSubmit.y", "1" }, Confirm = { "btnConfirm", "OK" };

    /// <summary>
    /// The admin lookup; field names carry the ClientIdSearchUC$ prefix of the control.
    /// </summary>
    private static string[] Go(string strClientId, string strGroupId) => new[] { "ClientIdSearchUC$txtClientId",
        strClientId, "ClientIdSearchUC$ddlGroupId", strGroupId, "btnGo", "Go" };

    [Fact]
    public void J1_ClientOpensPage()
    {
        OrderEntryPage oPage = new OrderEntryPage("client");

        // The client app hides BSE and lists options only for exchange 1.
        Assert.DoesNotContain(">BSE<", oPage.Html);
        Assert.Contains(">Dividend<", oPage.Html);
        Assert.Contains("strOptionList = '1`G`Growth|1`D`Dividend'", oPage.Html);
        Assert.Equal("ALPHA`1234567|BETA`7654321", oPage.Value("hidFolioList"));
        Assert.Equal("A", oPage.Value("hidFolioMode"));
        Assert.DoesNotContain("ClientIdSearchUC", oPage.Html);
        Assert.Equal("Remarks", oPage.Text("tdRemarks"));
        Assert.Contains("display:none", oPage.Tag("tblSchemeDetails") + oPage.Tag("divTerms"));
    }

    [Fact]
    public void J2_AdminOpensPage_NeedsOrderEntryRightToSubmit()
    {
        OrderEntryPage oPage = new OrderEntryPage("admin");

        Assert.Contains(">G2<", oPage.Html);
        Assert.Equal("B", oPage.Value("hidFolioMode"));
        Assert.Contains(">BSE<", oPage.Html);
        Assert.DoesNotContain("none", oPage.Tag("tblSchemeDetails") + oPage.Tag("divTerms"));
        Assert.DoesNotContain("disabled", oPage.Tag("imgSubmit"));
        Assert.Contains("href=\"/admin/Files/MF/Terms & Conditions.htm\"", oPage.Html);
        Assert.Contains("Terms &amp; Conditions", oPage.Get("Files/MF/Terms%20%26%20Conditions.htm"));

        // The noacl app's user lacks the order entry right, so submit and cancel are disabled.
        OrderEntryPage oNoRightPage = new OrderEntryPage("noacl");
        Assert.Contains("disabled", oNoRightPage.Tag("imgSubmit"));
        Assert.Contains("disabled", oNoRightPage.Tag("imgCancel"));
    }

    [Fact]
    public void J3_AdminLooksClientUp()
    {
        OrderEntryPage oPage = new OrderEntryPage("admin").Post(Go("C1002", "G1"));

        Assert.Equal("ALPHA`2223334", oPage.Value("hidFolioList"));
        Assert.Equal("A", oPage.Value("hidFolioMode"));
        foreach (string strId in new[] { "ClientIdSearchUC_txtClientId", "ClientIdSearchUC_ddlGroupId", "btnGo" })
        {
            Assert.Contains("disabled", oPage.Tag(strId));
        }
    }

    [Fact]
    public void Go_RefusesUnknownOrNonMutualFundClient()
    {
        OrderEntryPage oPage = new OrderEntryPage("admin");

        // WA287 is for an unknown client, and WA291 for a client without the mutual fund product.
        Assert.Equal(oPage.Msg("WA287"), oPage.Post(Go("C9999", "G1")).Message);
        Assert.Equal(oPage.Msg("WA291"), oPage.Post(Go("C1003", "G2")).Message);
    }

    [Fact]
    public void J4_ClientSubmitsPurchase()
    {
        OrderEntryPage oPage = new OrderEntryPage("client").Post(Purchase, Submit);

        // The preview sets the success flag to 1 and shows MF208 with the scheme name, the
        // resolved code and a balance of 75000.
        Assert.Equal("1", oPage.Text("divSuccessFlag"));
        Assert.Equal("<br/><li>" + oPage.Msg("MF208") + " Alpha Equity Growth", oPage.Message);
        Assert.Equal("ALPHAEQG", oPage.Value("hidSchemeCode"));
        Assert.Equal("75000", oPage.Value("hidRMSFunds"));
    }

    [Fact]
    public void Submit_RefusesUnknownSchemeAndBadAmount()
    {
        OrderEntryPage oPage = new OrderEntryPage("client");

        // An unknown AMC gives MF202 alone, an amount of 100 trips MF203, and an empty amount
        // gives MF126 alone.
        Assert.Equal(oPage.Msg("MF202"), oPage.Post(Purchase, Submit, new[] { "txtAMCCode", "NONE" }).Message);
        Assert.Contains(oPage.Msg("MF203"), oPage.Post(Purchase, Submit, new[] { "txtAmount", "100" }).Message);
        Assert.Equal(oPage.Msg("MF126"), oPage.Post(Purchase, Submit, new[] { "txtAmount", "" }).Message);
        // The purchase-only scheme, once resolved, is refused for a redemption by the BL
        oPage.Post(Purchase, Submit, new[] { "hidSchemeCode", "", "txtAMCCode", "BETA", "txtSchemeCode", "LIQ" });
        // hidSchemeCode was cleared, so the page resolved BETA LIQ afresh; the redemption posts
        // that code back in the hidden inputs.
        Assert.Equal("<br/><li>" + oPage.Msg("MF202"), oPage.Post(Purchase, Redeem, Submit).Message);

        OrderEntryPage oAdminPage = new OrderEntryPage("admin").Post(Go("C1001", "G1"));
        // For an admin, the unknown AMC yields MF155 instead.
        Assert.Equal(oPage.Msg("MF155"), oAdminPage.Post(Purchase, Submit, new[] { "txtAMCCode", "NONE" }).Message);
    }

    [Fact]
    public void J5_AdminConfirmsPurchase()
    {
        OrderEntryPage oPage = new OrderEntryPage("admin").Post(Go("C1001", "G1"));
        string[] arOrder = { "txtAmount", "8000", "txtRemarks", "by phone" };
        string strToday = DateTime.Now.ToString("yyyy-MM-dd");

        Assert.Equal(oPage.Msg("MF46"), oPage.Post(Purchase, arOrder, Submit).Post(Purchase, arOrder, Confirm).Message);
        // Order 2 follows the seeded order 1. The close and redeem fields and the column after the
        // amount are empty, units are 0.0 and the XPlaza flag is 1; StartsWith allows the time
        // after the date.
        Assert.StartsWith("2|C1001|G1|WA0001|127.0.0.1|127.0.0.1|P|1234567|1|ALPHAEQG|ALPHA|P|by phone|||0.0|8000.0||1|"
            + strToday + "|" + strToday, oPage.Sql("SELECT * FROM MF_ORDER WHERE nOrderNo > 1"));
        // Confirming the same order again on the same day trips MF206.
        Assert.Contains(oPage.Msg("MF206"), oPage.Post(Purchase, arOrder, Confirm).Message);
    }

    [Fact]
    public void Redemption_ByUnitsAmountOrClose_NeedsFolioAndQuantity()
    {
        OrderEntryPage oPage = new OrderEntryPage("client");
        // Option 1 stores the amount field as units, option 2 as the amount, and option 3 closes
        // the account with neither.
        foreach (string[] arRedeem in new[] { new[] { "ddlRedeemOpt", "1", "txtAmount", "12.5" },
            new[] { "ddlRedeemOpt", "2", "txtAmount", "3000" }, new[] { "ddlRedeemOpt", "3", "txtAmount", "" } })
        {
            Assert.Equal(oPage.Msg("MF46"), oPage.Post(Purchase, Redeem, arRedeem, Submit)
                .Post(Purchase, Redeem, arRedeem, Confirm).Message);
        }
        Assert.Equal("|1|12.5|0.0\n|2|0.0|3000.0\nY|3|0.0|0.0", oPage.Sql("SELECT sCloseAccount, sRedeemOption, " +
            "nUnits, nAmount FROM MF_ORDER WHERE sTransactionType = 'R'"));
        Assert.Contains(oPage.Msg("MF205"), oPage.Post(Purchase, Redeem, new[] { "ddlRedeemOpt", "1", "txtAmount", "0" },
            Submit).Message);

        OrderEntryPage oAdminPage = new OrderEntryPage("admin").Post(Go("C1001", "G1"));
        // An admin redemption with allocation mode P and no folio trips MF204.
        Assert.Contains(oPage.Msg("MF204"), oAdminPage.Post(Purchase, Redeem, new[] { "txtFolioNo", "" }, Submit).Message);
    }

    [Fact]
    public void J6_ClientModifiesOrder_OnlyWhileUnchanged()
    {
        OrderEntryPage oPage = new OrderEntryPage("client");
        // hidOrderTime must equal the seeded order's sLastUpdateTime, and hidAmount becomes
        // nOldAmount.
        string[] arModify = { "txtAmount", "12000", "hidTransactionMode", "2", "hidTransactionNo", "1",
            "hidOrderTime", "2026-01-05 10:00:00.000", "hidAmount", "10000" };
        string strOrders = oPage.Sql("SELECT COUNT(*) FROM MF_ORDER");

        Assert.Contains(oPage.Msg("MF208"), oPage.Post(Purchase, arModify, Submit).Message);
        Assert.Equal(oPage.Msg("MF145"), oPage.Post(Purchase, arModify, Confirm).Message);
        Assert.Equal("12000.0|10000.0|1", oPage.Sql("SELECT nAmount, nOldAmount, sLastUpdateTime > '2026-01-05 10' " +
            "FROM MF_ORDER WHERE nOrderNo = 1"));
        // A modification updates the row in place, so the order count does not change.
        Assert.Equal(strOrders, oPage.Sql("SELECT COUNT(*) FROM MF_ORDER"));
        // The confirm moved sLastUpdateTime, so the old time now fails MF207.
        Assert.Contains(oPage.Msg("MF207"), oPage.Post(Purchase, arModify, Submit).Message);
    }
}
