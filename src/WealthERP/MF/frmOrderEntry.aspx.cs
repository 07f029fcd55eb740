/*
 * Runs a mutual fund order entry page. On the first request it decides how the client and folio
 * are chosen: admin users search a client id, and others use their own login. It also shows fields
 * by the configured panel choice and binds the exchange and option lists. Go validates the chosen
 * client and loads that client's folios into a hidden pipe-separated list. Submit validates again,
 * resolves a scheme code if none is held, and sends the form in mode "S"; Confirm resends the same
 * form in mode "C". All paths report back through setErrorMessage, and both submits rely on hidden
 * fields set by earlier steps.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using FT;
using FT.GenericBL;
using FT.MutualFundBL;


public partial class MF_frmOrderEntry : FT.BasePage
{
    /// <summary>
    /// Filled by BindDropDownLists, which runs only on the first request, so on postbacks this
    /// stays empty.
    /// </summary>
    public string strOptionList = string.Empty;
    protected string strClientId = string.Empty;
    protected string strGroupId = string.Empty;
    protected string strTNCUrl = FILESFolder + "MF/Terms & Conditions.htm";

    /// <summary>
    /// Holds no state of its own; reading and writing go straight to the client search control, as
    /// does GroupId below.
    /// </summary>
    public string ClientId
    {
        get { return ClientIdSearchUC.ClientId; }
        set { ClientIdSearchUC.ClientId = value; }
    }

    public string GroupId
    {
        get { return ClientIdSearchUC.GroupId; }
        set { ClientIdSearchUC.GroupId = value; }
    }

    /// <summary>
    /// All setup runs only on the first request, so postbacks do not rebind the lists or reset the
    /// hidden fields set here.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                // 
                // For Admin Users, enable clientid search
                // 
                if (GenericConfigManager.IsAdminUser)
                {
                    divClientId.Visible = true;
                    ClientIdSearchUC.BindGroupId();

                    // 
                    // By default, display the Folio Number Text-Box
                    // 
                    DisplayFolioTextBox();
                    // The ACL check is made only on the admin path; non-admin users never reach
                    // SetACLRestrictions from here.
                    SetACLRestrictions();
                }
                else
                {
                    // 
                    // For non-admin  users, bind UserFolio Details
                    // 
                    SetUserFolioDetails(SessionManager.GetLoggedinUser.UserId,
                        SessionManager.GetLoggedinUser.GroupId);
                    // 
                    // By default, display the Folio Number Drop-Down
                    // 
                    DisplayFolioDropDown();
                }
                // 
                // Display the fields based on the config flag
                // 
                ShowHideFieldsByPanelChoice();
                // 
                // Bind Transaction List
                // 
                BindDropDownLists();
            }

        }
        catch (System.Exception ex)
        {
            // The exception is logged and not rethrown, so the page still renders with whatever
            // setup finished before the failure.
            ErrorLog.WriteLog("frmOrderEntry.aspx", "Page_Load",
                GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// hidFolioMode "B" marks text-box mode and "A" marks drop-down mode; SubmitToBL reads this
    /// flag, and the two divs are switched by display style only, so both stay in the page.
    /// </summary>
    private void DisplayFolioTextBox()
    {
        hidFolioMode.Value = "B";
        divddlFolio.Style.Add("display", "none");
        divtxtFolio.Style.Add("display", "block");
    }

    private void DisplayFolioDropDown()
    {
        hidFolioMode.Value = "A";
        divddlFolio.Style.Add("display", "block");
        divtxtFolio.Style.Add("display", "none");
    }

    /// <summary>
    /// btnGo_Click turns these on first and off again after a successful folio load, which keeps
    /// the chosen client fixed for the rest of the order.
    /// </summary>
    public void EnabledClientId(bool bValue)
    {
        ClientIdSearchUC.Enabled = bValue;
        btnGo.Enabled = bValue;
    }

    private void BindDropDownLists()
    {
        // 
        // Bind Exchange 
        // 
        DataTable dtExchange = MFManager.GetAllowedExchange(
            CacheManager.GetMFMasterFromCache((int)MFEnum.MFMasterTableTypes.EXCHANGE_MASTER, "MFExchangeMaster"),
            string.Empty, GenericConfigManager.IsAdminUser);
        // Exchange rows come from the cached master table, filtered by whether the user is an
        // admin.
        ddlExchange.DataSource = dtExchange;
        ddlExchange.DataTextField = "sExchangeName";
        ddlExchange.DataValueField = "nExchangeCode";
        ddlExchange.DataBind();

        DataTable dtOption = new DataTable();
        GenericResponse oDataTableResponse = MFManager.GetMastersList(SessionManager.GetLoggedinUser.UserInfo.MFConString,
            SessionManager.GetLoggedinUser.XPlazaGroupId, 0);
        if (oDataTableResponse.ResponseStatus && oDataTableResponse.ResponseDataset.Tables.Count > 0)
        {
            // Option rows are taken from the third table of the masters response.
            dtOption = oDataTableResponse.ResponseDataset.Tables[2];
            if (dtOption.Rows.Count > 0)
            {
                ddlOption.DataSource = dtOption;
                ddlOption.DataTextField = "sOptionName";
                ddlOption.DataValueField = "sOptionCode";
                ddlOption.DataBind();
            }
        }

        // If the masters call fails or returns no tables, dtOption is still the empty new table,
        // and the option list is built from the exchanges alone.
        strOptionList = MFManager.CreateExchOptionList(dtExchange, dtOption);
    }

    /// <summary>
    /// Rebuilds hidFolioList from the user's folio rows, where each sFolioNo is split on a backtick
    /// into an AMC code and a folio number. For example, rows "ABC`123" and "XYZ`9" give
    /// "ABC`123|XYZ`9". As a side effect, it may fill txtFolioNo from the typed AMC code.
    /// </summary>
    public void SetUserFolioDetails(string strUserId, string strGroupId)
    {
        string strFolioList = string.Empty;
        // The drop-down is emptied and not refilled here; the folio choices are carried only in
        // hidFolioList.
        ddlFolioNo.Items.Clear();

        GenericResponse oFolioSetResponse = MFManager.GetUserFolioDetails(strUserId, strGroupId,
            string.Empty, SessionManager.GetLoggedinUser.UserInfo.MFConString);

        DataSet dsFolios = oFolioSetResponse.ResponseDataset;
        string strSeperator = "|";
        StringBuilder sbFolioList = new StringBuilder();

        for (int i = 0; i < dsFolios.Tables[0].Rows.Count; i++)
        {
            sbFolioList.Append(dsFolios.Tables[0].Rows[i]["sFolioNo"].ToString() + strSeperator);

            // Runs only while an AMC code is typed and the folio box is empty. Once a match fills
            // txtFolioNo, the condition fails for later rows, so the first matching row wins: AMC
            // "abc" against "ABC`123" sets the folio to "123".
            if ((txtAMCCode.Text.Trim().Length != 0) && (txtFolioNo.Text.Trim().Length == 0))
            {
                string[] strFolioInfo = dsFolios.Tables[0].Rows[i]["sFolioNo"].ToString().Split("`".ToCharArray());
                if (strFolioInfo.Length > 0)
                {
                    if (txtAMCCode.Text.Trim().ToUpper() == strFolioInfo[0].Trim().ToUpper())
                    {
                        txtFolioNo.Text = strFolioInfo[1];
                    }
                }
            }
        }

        strFolioList = sbFolioList.ToString();
        // Drops the trailing separator; with no rows the list stays an empty string.
        if (strFolioList.EndsWith(strSeperator))
        {
            strFolioList = strFolioList.Substring(0, strFolioList.Length - 1);
        }
        hidFolioList.Value = strFolioList;
    }

    /// <summary>
    /// Re-enables the search first so that a failed validation leaves the client search usable for
    /// another try.
    /// </summary>
    protected void btnGo_Click(object sender, System.EventArgs e)
    {
        try
        {
            // 
            // Enable Client Id
            // 
            EnabledClientId(true);

            string strClientId = string.Empty;
            string strGroupId = string.Empty;
            string strAlertMessage = string.Empty;
            bool bResult = true;
            // 
            // Validation for Admin User
            // 
            if (GenericConfigManager.IsAdminUser)
            {
                strClientId = ClientIdSearchUC.ClientId;
                strGroupId = ClientIdSearchUC.GroupId;

                // 
                // ClientId Validations
                // 
                if (!ClientIdSearchUC.ValidateClientId(strClientId, strGroupId))
                {
                    // The checks are chained with else-if, so only the first failing one sets a
                    // message: WA287 for an invalid client id, WA291 when mutual funds are not
                    // allowed for that client.
                    strAlertMessage = MsgManager.GetMsgCodeValue("WA287");
                    bResult = false;
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(strClientId, strGroupId, (int)WealthEnum.ProductAllowed.MutualFund))
                {
                    strAlertMessage = MsgManager.GetMsgCodeValue("WA291");
                    bResult = false;
                }
            }
            else
            {
                // 
                // For Non-Admin Users
                // 
                strClientId = SessionManager.GetLoggedinUser.UserId;
                strGroupId = SessionManager.GetLoggedinUser.GroupId;
            }

            // 
            // Perform action only if Client Id Search Validations are Successful		
            // 
            if (bResult)
            {
                // Switches to drop-down mode before loading the folios, then locks the client
                // search.
                DisplayFolioDropDown();
                SetUserFolioDetails(strClientId, strGroupId);
                // 
                // Disable Client Id
                // 
                EnabledClientId(false);
            }
            // 
            // Display Error Messages if any
            // 
            setErrorMessage(strAlertMessage, bResult);
        }
        catch (System.Exception ex)
        {
            ErrorLog.WriteLog("frmOrderEntry.aspx", "btnGo_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS,
                ex);
            // Any exception is reported to the page as MF126 with a failure flag.
            setErrorMessage(MsgManager.GetMsgCodeValue("MF126"), false);
        }
    }

    /// <summary>
    /// Repeats the client checks from btnGo_Click, records hidLoginThruOdin, makes sure a scheme
    /// code is known, and sends the form in mode "S". On success for flagged users it also loads
    /// the available balance.
    /// </summary>
    protected void btnSubmit_Click(object sender, System.EventArgs e)
    {
        try
        {
            string strClientId = string.Empty;
            string strGroupId = string.Empty;
            string strAlertMessage = string.Empty;
            bool bResult = true;
            // 
            // Validation for Admin User
            // 
            if (GenericConfigManager.IsAdminUser)
            {
                strClientId = ClientIdSearchUC.ClientId;
                strGroupId = ClientIdSearchUC.GroupId;

                // 
                // ClientId Validations
                // 
                if (!ClientIdSearchUC.ValidateClientId(strClientId, strGroupId))
                {
                    strAlertMessage = MsgManager.GetMsgCodeValue("WA287");
                    bResult = false;
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(strClientId, strGroupId, (int)WealthEnum.ProductAllowed.MutualFund))
                {
                    strAlertMessage = MsgManager.GetMsgCodeValue("WA291");
                    bResult = false;
                }
                else
                {
                    // Convert.ToInt16 on a bool gives 1 or 0, so the hidden field holds "1" or
                    // "0", which the balance step below compares against.
                    hidLoginThruOdin.Value = Convert.ToInt16(ClientIdSearchUC.IsOdinUser(strClientId, strGroupId)).ToString();
                }
            }
            else
            {
                // 
                // For Non-Admin Users
                // 
                strClientId = SessionManager.GetLoggedinUser.UserId;
                strGroupId = SessionManager.GetLoggedinUser.GroupId;
                hidLoginThruOdin.Value = Convert.ToInt16(SessionManager.GetLoggedinUser.OdinUser).ToString();
            }

            // 
            // Perform action only if Client Id Search Validations are Successful		
            // 
            if (bResult)
            {
                // 
                // If the page is in "Panel-2", then set folio list before submission. 
                // This is particularly done for Duplicate Check - (CheckDuplicatePosition)
                // 
                if (MFConfigManager.MF_OEPANEL_CHOICE == "Panel2")
                {
                    // The refresh can also fill an empty txtFolioNo from the AMC code, and it
                    // happens before SubmitToBL reads that box.
                    SetUserFolioDetails(strClientId, strGroupId);
                }
                // With no scheme code held, one is looked up from the exchange, AMC code, scheme
                // code text, option and transaction type.
                if (hidSchemeCode.Value.Trim().Length == 0)
                {
                    Scheme oScheme = new Scheme(Convert.ToInt32(ddlExchange.SelectedValue), txtAMCCode.Text.ToUpper().Trim(),
                        txtSchemeCode.Text.ToUpper().Trim(), hidOption.Value.Trim(), ddlTransType.SelectedValue, string.Empty,
                        SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId);
                    // An empty SchemeCode means no scheme matched. The error text depends on the
                    // panel: MF155 for Panel1 and MF202 for any other choice.
                    if (oScheme.SchemeCode.Length != 0)
                    {
                        // 
                        // Set the scheme Code and proceed with the Purchase Transaction
                        // 
                        hidSchemeCode.Value = oScheme.SchemeCode;
                        // 
                        // Submit Data to BL
                        // 
                        GenericResponse oGeneralResponse = SubmitToBL("S");
                        strAlertMessage = PrepareDisplayMessage(oGeneralResponse.Messages);
                        bResult = oGeneralResponse.ResponseStatus;
                    }
                    else
                    {
                        // 
                        // Display appropriate Error Message
                        // 
                        if (MFConfigManager.MF_OEPANEL_CHOICE == "Panel1")
                        {
                            strAlertMessage = MsgManager.GetMsgCodeValue("MF155");
                        }
                        else
                        {
                            strAlertMessage = MsgManager.GetMsgCodeValue("MF202");
                        }
                        bResult = false;
                    }
                }
                else
                {
                    // 
                    // Submit Data to BL
                    // 
                    GenericResponse oGeneralResponse = SubmitToBL("S");
                    strAlertMessage = PrepareDisplayMessage(oGeneralResponse.Messages);
                    bResult = oGeneralResponse.ResponseStatus;
                }

                // The balance is fetched only after a successful submit and only for users flagged
                // "1".
                if ((bResult) && (hidLoginThruOdin.Value == "1"))
                {
                    hidRMSFunds.Value = MFManager.GetAvailableBalance(strClientId, strGroupId, 2, SessionManager.GetLoggedinUser.UserInfo.OMConString).ToString();
                }
            }

            // 
            // Display Error Messages if any
            // 
            setErrorMessage(strAlertMessage, bResult);

        }
        catch (System.Exception ex)
        {
            // As with Go, the exception ends in MF126 with a failure flag rather than propagating.
            ErrorLog.WriteLog("frmPurchaseTransaction.aspx", "btnSubmit_Click", ex.ToString());
            setErrorMessage(MsgManager.GetMsgCodeValue("MF126"), false);
        }
    }

    /// <summary>
    /// Prefixes every message with "&lt;br/&gt;&lt;li&gt;" and adds no closing tags. ["A","B"]
    /// gives "&lt;br/&gt;&lt;li&gt;A&lt;br/&gt;&lt;li&gt;B", and an empty list gives an empty
    /// string.
    /// </summary>
    private string PrepareDisplayMessage(List<string> lstMessages)
    {
        StringBuilder sbMessage = new StringBuilder();
        foreach (string strMsg in lstMessages)
        {
            sbMessage.Append("<br/><li>");
            sbMessage.Append(strMsg);
        }
        return sbMessage.ToString();
    }

    /// <summary>
    /// Does not repeat the client checks. It relies on the form values and hidden fields left by a
    /// successful Submit and resends them in mode "C".
    /// </summary>
    protected void btnConfirm_Click(object sender, System.EventArgs e)
    {
        try
        {
            string strConfirmationMessage = string.Empty;
            bool bResult = true;
            GenericResponse oGeneralResponse = SubmitToBL("C");

            // 
            // On an Error Scenario, go back to the (txn form) page
            // 
            if (!oGeneralResponse.ResponseStatus)
            {
                // Only on failure are the business layer's messages shown; on success they are
                // replaced by a fixed message.
                strConfirmationMessage = PrepareDisplayMessage(oGeneralResponse.Messages);
                bResult = false;
            }
            else
            {
                // 
                // Display appropriate success message with txn no.
                // 
                if (hidTransactionMode.Value == ((int)MFEnum.TransactionMode.Modify).ToString())
                {
                    // MF145 is used when the order is a modification and MF46 for a new order.
                    strConfirmationMessage = MsgManager.GetMsgCodeValue("MF145");
                }
                else
                {
                    strConfirmationMessage = MsgManager.GetMsgCodeValue("MF46");
                }
            }
            setErrorMessage(strConfirmationMessage, bResult);
        }
        catch (System.Exception ex)
        {
            ErrorLog.WriteLog("frmPurchaseTransaction.aspx", "btnSubmit_Click", ex.ToString());
            setErrorMessage(MsgManager.GetMsgCodeValue("MF126"), false);
        }
    }

    /// <summary>
    /// The single place that copies the form into a TransactionDetails object; Submit passes "S"
    /// and Confirm passes "C". Conversion errors from the amount or exchange fields are not caught
    /// here and reach the callers' catch blocks.
    /// </summary>
    private GenericResponse SubmitToBL(string strOEUIMode)
    {
        // 
        // Get Login Details
        // 
        TransactionDetails oTxnDetails = new TransactionDetails();
        string strClientId, strGroupId, strUniqueId;
        strClientId = string.Empty;
        strGroupId = string.Empty;
        strUniqueId = string.Empty;

        if (GenericConfigManager.IsAdminUser)
        {
            strClientId = ClientIdSearchUC.ClientId;
            strGroupId = ClientIdSearchUC.GroupId;
            // Only admin users send a unique id; for others AdminWAUserId is the trimmed empty
            // string.
            strUniqueId = SessionManager.GetLoggedinUser.UserUniqueId;
        }
        else
        {
            strClientId = SessionManager.GetLoggedinUser.UserId;
            strGroupId = SessionManager.GetLoggedinUser.GroupId;
        }

        // 
        // Copy the User Interface 
        // 
        oTxnDetails.OEUIMode = strOEUIMode.Trim();
        oTxnDetails.UserId = strClientId.Trim();
        oTxnDetails.GroupId = strGroupId.Trim();
        oTxnDetails.AdminWAUserId = strUniqueId.Trim();
        oTxnDetails.ClientIPAddress = Utility.GetClientIpAddress(this.Page);
        oTxnDetails.ServerIPAddress = Utility.GetWebServerIPAddress();

        // 
        // Copy the Transaction Details
        // 
        oTxnDetails.AllocationMode = ddlAllocationMode.SelectedValue.Trim();
        // With allocation mode "D", FolioNo is left unset.
        if (ddlAllocationMode.SelectedValue != "D")
        {
            if (hidFolioMode.Value == "B")
            {
                oTxnDetails.FolioNo = txtFolioNo.Text.Trim();
            }
            else
            {
                oTxnDetails.FolioNo = txtFolioNo.Text.Trim();
            }
        }

        // A non-numeric exchange value throws here, and the caller then shows MF126.
        int nExchangeCode = Convert.ToInt32(ddlExchange.SelectedValue);
        oTxnDetails.ExchangeCode = nExchangeCode;
        oTxnDetails.SchemeCode = hidSchemeCode.Value.Trim().ToUpper();
        oTxnDetails.AMCCode = txtAMCCode.Text.Trim().ToUpper();
        oTxnDetails.TransactionType = ddlTransType.SelectedValue.Trim();
        oTxnDetails.Remarks = txtRemarks.Text.Trim();

        // For a redemption, NSE supports three options: "3" closes the account, "2" redeems an
        // amount rounded to 2 places, and any other value redeems units rounded to 4 places. Other
        // exchanges always redeem units. For example, "12.34567" gives 12.3457 units under option
        // 1, or an amount of 12.35 under option 2.
        if (ddlTransType.SelectedValue == "R")
        {
            double units = 0;
            double amount = 0;
            if (nExchangeCode == (int)MFEnum.Exchange.NSE)
            {
                if (ddlRedeemOpt.SelectedValue.Trim() == "3")
                {
                    // Close-account does not read txtAmount, so an empty amount box does not throw
                    // on this path, and both units and amount are sent as 0.
                    oTxnDetails.CloseAccount = "Y";
                    oTxnDetails.RedeemOption = "3";
                }
                else
                {
                    if (ddlRedeemOpt.SelectedValue.Trim() == "2")
                    {
                        amount = Math.Round(Convert.ToDouble(txtAmount.Text), 2);
                        oTxnDetails.RedeemOption = "2";
                    }
                    else
                    {
                        units = Math.Round(Convert.ToDouble(txtAmount.Text), 4);
                        oTxnDetails.RedeemOption = "1";
                    }
                }
            }
            else
            {
                units = Math.Round(Convert.ToDouble(txtAmount.Text), 4);
                oTxnDetails.RedeemOption = "1";
            }

            oTxnDetails.Units = units;
            oTxnDetails.Amount = amount;
        }
        else
        {
            // Purchases send the amount unrounded; an empty or non-numeric box throws
            // FormatException, which the caller turns into MF126.
            oTxnDetails.Amount = Convert.ToDouble(txtAmount.Text.Trim());
        }

        // 
        // Copy the Modify Transaction Details
        // 
        if (hidTransactionMode.Value == ((int)MFEnum.TransactionMode.Modify).ToString())
        {
            oTxnDetails.TransactionMode = ((int)MFEnum.TransactionMode.Modify).ToString();
            if (hidAmount.Value.Trim().Length != 0)
            {
                oTxnDetails.OldAmount = Convert.ToDouble(hidAmount.Value);
            }
            oTxnDetails.TransactionSeqNo = hidTransactionNo.Value.Trim();
            oTxnDetails.LastUpdateTime = hidOrderTime.Value.Trim();
        }
        else
        {
            oTxnDetails.TransactionMode = ((int)MFEnum.TransactionMode.New).ToString();
        }
        // 
        // Submit data to BL for processing
        // 
        return MFManager.SubmitTransaction(oTxnDetails, ConfigManager.XPLAZA_STATUS);
    }

    /// <summary>
    /// Writes the message and a success flag to two divs, with the flag as "1" for success and "0"
    /// for failure.
    /// </summary>
    public void setErrorMessage(string strErrorMessage, bool bSuccess)
    {
        divErrMessage.InnerText = strErrorMessage.Trim();
        divSuccessFlag.InnerText = Convert.ToInt16(bSuccess).ToString();
    }

    /// <summary>
    /// Only "Panel1" shows the scheme details table and terms and hides remarks. Any other value,
    /// including "Panel2", takes the else branch.
    /// </summary>
    private void ShowHideFieldsByPanelChoice()
    {
        string strPanelChoice = MFConfigManager.MF_OEPANEL_CHOICE;

        if (strPanelChoice == "Panel1")
        {
            tblSchemeDetails.Style.Add("display", "block");
            tdRemarks.InnerText = string.Empty;
            divTerms.Style.Add("display", "block");
            divRemarks.Style.Add("display", "none");
        }
        else
        {
            tblSchemeDetails.Style.Add("display", "none");
            divTerms.Style.Add("display", "none");
            divRemarks.Style.Add("display", "block");
            tdRemarks.InnerText = "Remarks";
        }
    }
    /// <summary>
    /// When the user lacks rights for order entry, both image buttons are disabled. Otherwise
    /// nothing changes, so their enabled state is whatever the markup set.
    /// </summary>
    private void SetACLRestrictions()
    {
        //Page Rights Assoicated with the User
        bool bRights = ACLManager.IsACLAllowed((int)ACLEnum.MFOrderEntry);

        if (bRights == false)
        {
            imgSubmit.Enabled = false;
            imgCancel.Enabled = false;
        }
    }
}
