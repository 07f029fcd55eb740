<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmOrderEntry.aspx.cs" Inherits="MF_frmOrderEntry" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/ClientIdSearch.ascx" TagPrefix="uc" TagName="ClientIdSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MF Order Entry</title>
</head>
<body>
<form id="frmOrderEntry" runat="server">
    <div id="divClientId" runat="server" visible="false">
        <uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" />
        <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
    </div>
    <table id="tblSchemeDetails" runat="server">
        <tr><th>Scheme Details</th></tr>
    </table>
    <table>
        <tr><td>Exchange</td><td><asp:DropDownList ID="ddlExchange" runat="server" /></td></tr>
        <tr><td>AMC Code</td><td><asp:TextBox ID="txtAMCCode" runat="server" /></td></tr>
        <tr><td>Scheme Code</td><td><asp:TextBox ID="txtSchemeCode" runat="server" /></td></tr>
        <tr><td>Option</td><td><asp:DropDownList ID="ddlOption" runat="server" /></td></tr>
        <tr><td>Transaction</td><td><asp:DropDownList ID="ddlTransType" runat="server">
            <asp:ListItem Value="P" Text="Purchase" /><asp:ListItem Value="R" Text="Redemption" />
        </asp:DropDownList></td></tr>
        <tr><td>Allocation</td><td><asp:DropDownList ID="ddlAllocationMode" runat="server">
            <asp:ListItem Value="P" Text="Physical" /><asp:ListItem Value="D" Text="Demat" />
        </asp:DropDownList></td></tr>
        <tr><td>Folio No</td><td>
            <div id="divddlFolio" runat="server"><asp:DropDownList ID="ddlFolioNo" runat="server" /></div>
            <div id="divtxtFolio" runat="server"><asp:TextBox ID="txtFolioNo" runat="server" /></div>
        </td></tr>
        <tr><td>Redeem By</td><td><asp:DropDownList ID="ddlRedeemOpt" runat="server">
            <asp:ListItem Value="1" Text="Units" /><asp:ListItem Value="2" Text="Amount" />
            <asp:ListItem Value="3" Text="All Units" />
        </asp:DropDownList></td></tr>
        <tr><td>Amount / Units</td><td><asp:TextBox ID="txtAmount" runat="server" /></td></tr>
    </table>
    <div id="divRemarks" runat="server">
        <table><tr><td id="tdRemarks" runat="server"></td><td><asp:TextBox ID="txtRemarks" runat="server" /></td></tr></table>
    </div>
    <div id="divTerms" runat="server">
        <a href="<%= ResolveUrl(strTNCUrl) %>" target="_blank">Terms &amp; Conditions</a>
    </div>
    <asp:HiddenField ID="hidFolioMode" runat="server" />
    <asp:HiddenField ID="hidFolioList" runat="server" />
    <asp:HiddenField ID="hidLoginThruOdin" runat="server" />
    <asp:HiddenField ID="hidSchemeCode" runat="server" />
    <asp:HiddenField ID="hidOption" runat="server" />
    <asp:HiddenField ID="hidRMSFunds" runat="server" />
    <asp:HiddenField ID="hidTransactionMode" runat="server" />
    <asp:HiddenField ID="hidAmount" runat="server" />
    <asp:HiddenField ID="hidTransactionNo" runat="server" />
    <asp:HiddenField ID="hidOrderTime" runat="server" />
    <asp:ImageButton ID="imgSubmit" runat="server" AlternateText="Submit" OnClick="btnSubmit_Click" />
    <asp:ImageButton ID="imgCancel" runat="server" AlternateText="Cancel" />
    <asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" style="display: none" />
    <div id="divErrMessage" runat="server"></div>
    <div id="divSuccessFlag" runat="server" style="display: none"></div>
</form>
<script type="text/javascript">
    var strOptionList = '<%= strOptionList %>';
</script>
</body>
</html>
