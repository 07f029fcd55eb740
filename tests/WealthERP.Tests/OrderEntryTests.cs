using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WealthERP.Tests;

public class OrderEntryTests
{
    [Fact]
    public void J1_ClientOpensPage()
    {
        OrderEntryPage oPage = new OrderEntryPage("client");

        Assert.Equal(new[] { "NSE" }, oPage.Options("ddlExchange"));
        Assert.Equal(new[] { "Growth", "Dividend", "Growth", "Reinvest" }, oPage.Options("ddlOption"));
        Assert.Contains("strOptionList = '1`G`Growth|1`D`Dividend'", oPage.Html);
        Assert.Equal("ALPHA`1234567|BETA`7654321", oPage.Value("hidFolioList"));
        Assert.Equal("A", oPage.Value("hidFolioMode"));
        Assert.DoesNotContain("ClientIdSearchUC", oPage.Html);
        Assert.Equal("Remarks", oPage.Text("tdRemarks"));
        Assert.Contains("display:block", oPage.Tag("divRemarks"));
        Assert.Contains("display:none", oPage.Tag("tblSchemeDetails"));
        Assert.Contains("display:none", oPage.Tag("divTerms"));
    }

    [Fact]
    public void J2_AdminOpensPage()
    {
        OrderEntryPage oPage = new OrderEntryPage("admin");

        Assert.Equal(new[] { "G1", "G2" }, oPage.Options("ClientIdSearchUC_ddlGroupId"));
        Assert.Equal("B", oPage.Value("hidFolioMode"));
        Assert.Equal(new[] { "NSE", "BSE" }, oPage.Options("ddlExchange"));
        Assert.Contains("display:block", oPage.Tag("tblSchemeDetails"));
        Assert.Contains("display:block", oPage.Tag("divTerms"));
        Assert.Contains("display:none", oPage.Tag("divRemarks"));
        Assert.DoesNotContain("disabled", oPage.Tag("imgSubmit"));
        Assert.Contains("href=\"/admin/Files/MF/Terms & Conditions.htm\"", oPage.Html);
        Assert.Contains("Terms &amp; Conditions", oPage.Get("Files/MF/Terms%20%26%20Conditions.htm"));
    }

    [Fact]
    public void AdminWithoutOrderEntryRight_CannotSubmitOrCancel()
    {
        OrderEntryPage oPage = new OrderEntryPage("noacl");

        Assert.Contains("disabled", oPage.Tag("imgSubmit"));
        Assert.Contains("disabled", oPage.Tag("imgCancel"));
    }
}
