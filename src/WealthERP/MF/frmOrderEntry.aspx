<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmOrderEntry.aspx.cs" Inherits="MF_frmOrderEntry" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/ClientIdSearch.ascx" TagPrefix="uc" TagName="ClientIdSearch" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>MF Order Entry</title></head>
<body>
<form id="frmOrderEntry" runat="server">
<div id="divClientId" runat="server" visible="false">
    <uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" />
    <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
</div>
<table id="tblSchemeDetails" runat="server"><tr><th>Scheme Details</th></tr></table>
<p>Exchange <asp:DropDownList ID="ddlExchange" runat="server" /></p>
<p>AMC Code <asp:TextBox ID="txtAMCCode" runat="server" /></p>
<p>Scheme Code <asp:TextBox ID="txtSchemeCode" runat="server" /></p>
<p>Option <asp:DropDownList ID="ddlOption" runat="server" /></p>
<p>Transaction <asp:DropDownList ID="ddlTransType" runat="server">
    <asp:ListItem Value="P">Purchase</asp:ListItem><asp:ListItem Value="R">Redemption</asp:ListItem>
</asp:DropDownList></p>
<p>Allocation <asp:DropDownList ID="ddlAllocationMode" runat="server">
    <asp:ListItem Value="P">Physical</asp:ListItem><asp:ListItem Value="D">Demat</asp:ListItem>
</asp:DropDownList></p>
<div>Folio No
    <div id="divddlFolio" runat="server"><asp:DropDownList ID="ddlFolioNo" runat="server" /></div>
    <div id="divtxtFolio" runat="server"><asp:TextBox ID="txtFolioNo" runat="server" /></div>
</div>
<p>Redeem By <asp:DropDownList ID="ddlRedeemOpt" runat="server">
    <asp:ListItem Value="1">Units</asp:ListItem><asp:ListItem Value="2">Amount</asp:ListItem>
    <asp:ListItem Value="3">All Units</asp:ListItem>
</asp:DropDownList></p>
<p>Amount / Units <asp:TextBox ID="txtAmount" runat="server" /></p>
<div id="divRemarks" runat="server">
    <table><tr><td id="tdRemarks" runat="server"></td><td><asp:TextBox ID="txtRemarks" runat="server" /></td></tr></table>
</div>
<div id="divTerms" runat="server"><a href="<%= ResolveUrl(strTNCUrl) %>" target="_blank">Terms &amp; Conditions</a></div>
<asp:HiddenField ID="hidFolioMode" runat="server" /><asp:HiddenField ID="hidFolioList" runat="server" />
<asp:HiddenField ID="hidLoginThruOdin" runat="server" /><asp:HiddenField ID="hidSchemeCode" runat="server" />
<asp:HiddenField ID="hidOption" runat="server" /><asp:HiddenField ID="hidRMSFunds" runat="server" />
<asp:HiddenField ID="hidTransactionMode" runat="server" /><asp:HiddenField ID="hidAmount" runat="server" />
<asp:HiddenField ID="hidTransactionNo" runat="server" /><asp:HiddenField ID="hidOrderTime" runat="server" />
<asp:ImageButton ID="imgSubmit" runat="server" AlternateText="Submit" OnClick="btnSubmit_Click" />
<asp:ImageButton ID="imgCancel" runat="server" AlternateText="Cancel" OnClientClick="location.href = location.href; return false;" />
<asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" style="display: none" />
<div id="divErrMessage" runat="server"></div>
<div id="divSuccessFlag" runat="server" style="display: none"></div>
</form>
<script type="text/javascript">
    // The page sets strOptionList on its first load only: keep it for the postbacks
    var strOptionList = sessionStorage.strOptionList = '<%= strOptionList %>' || sessionStorage.strOptionList || '';
    function $(strId) { return document.getElementById(strId); }
    function FillOptions() {
        var strOption = $('hidOption').value;
        $('ddlOption').length = 0;
        strOptionList.split('|').forEach(function (strEntry) {
            var arOption = strEntry.split('`');
            if (arOption[0] == $('ddlExchange').value)
                $('ddlOption').add(new Option(arOption[2], arOption[1], false, arOption[1] == strOption));
        });
        $('hidOption').value = $('ddlOption').value;
    }
    ('|' + $('hidFolioList').value).split('|').forEach(function (strFolio) {
        $('ddlFolioNo').add(new Option(strFolio.replace('`', ' '), strFolio, false,
            strFolio.split('`')[1] == $('txtFolioNo').value));
    });
    $('ddlFolioNo').onchange = function () { $('txtFolioNo').value = this.value.split('`').pop(); };
    $('ddlOption').onchange = function () { $('hidOption').value = this.value; };
    $('ddlExchange').onchange = FillOptions;
    FillOptions();
    // A changed field needs its scheme resolved again
    $('frmOrderEntry').onchange = function () { $('hidSchemeCode').value = ''; };
    var divMessage = $('divErrMessage'), strFunds = $('hidRMSFunds').value;
    divMessage.innerHTML = divMessage.textContent + (strFunds ? '<br/>Available funds: ' + strFunds : '');
    if ($('divSuccessFlag').textContent == '1') $('btnConfirm').style.display = 'inline';
</script>
</body>
</html>
