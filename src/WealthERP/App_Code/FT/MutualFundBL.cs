/*
 * Mutual fund order logic over the MF database. It covers scheme lookup, master lists for the
 * order page, filtering of exchanges and options, and reads of folios and balance.
 * SubmitTransaction takes a filled TransactionDetails and checks every rule, turning each failure
 * into message text through MsgManager. Only when no rule fails does it preview (mode S), update
 * MF_ORDER or insert into it. The connection string comes from the session user, so a Session must
 * exist. List texts use a backtick between fields and a pipe between rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

using FT.GenericBL;

namespace FT.MutualFundBL
{
    public static class MFConfigManager
    {
        public static readonly string MF_OEPANEL_CHOICE = ConfigurationManager.AppSettings["MF_OEPANEL_CHOICE"];
    }

    public static class MFEnum
    {
        /// <summary>
        /// Member names double as table names, because CacheManager builds its SELECT from them.
        /// </summary>
        public enum MFMasterTableTypes { EXCHANGE_MASTER = 1 }
        /// <summary>
        /// SubmitTransaction compares the string TransactionMode with this value's number, so "2"
        /// means modify; any other value, null included, is handled as a new order.
        /// </summary>
        public enum TransactionMode { New = 1, Modify = 2 }
        public enum Exchange { NSE = 1 }
    }

    public class TransactionDetails
    {
        public string OEUIMode, UserId, GroupId, AdminWAUserId, ClientIPAddress, ServerIPAddress, AllocationMode,
            SchemeCode, AMCCode, TransactionType, Remarks, CloseAccount, RedeemOption, TransactionMode,
            TransactionSeqNo, LastUpdateTime;
        /// <summary>
        /// Starts empty so that the folio length test in SubmitTransaction works when no folio is
        /// set.
        /// </summary>
        public string FolioNo = string.Empty;
        public int ExchangeCode;
        public double Units, Amount, OldAmount;
    }

    public class Scheme
    {
        public readonly string SchemeCode;

        // 
        // The XPlaza group's scheme for the transaction type: by ISIN, else by AMC, AMC scheme code and option
        // 
        public Scheme(int nExchangeCode, string strAMCCode, string strAMCSchemeCode, string strOptionCode,
            string strTransType, string strISIN, string strConString, int nXPlazaGroupId)
        {
            // instr finds the type letter inside sTransTypes, so a list holding P and R serves
            // both. A non-empty ISIN decides the match alone; an empty ISIN hands the match to the
            // AMC, scheme code and option.
            DataTable dtScheme = DataAccess.ExecuteDataSet(strConString,
                "SELECT sSchemeCode FROM SCHEME_MASTER WHERE nExchangeCode = @p0 AND nXPlazaGroupId = @p1 " +
                "AND instr(sTransTypes, @p2) > 0 AND (sISIN = @p3 OR (@p3 = '' AND sAMCCode = @p4 " +
                "AND sAMCSchemeCode = @p5 AND sOptionCode = @p6))", nExchangeCode, nXPlazaGroupId, strTransType,
                strISIN, strAMCCode, strAMCSchemeCode, strOptionCode).Tables[0];
            // The first match wins; with no match the code is empty, and the caller must test for
            // that.
            SchemeCode = dtScheme.Rows.Count > 0 ? dtScheme.Rows[0]["sSchemeCode"].ToString() : string.Empty;
        }
    }

    public static class MFManager
    {
        public static DataTable GetAllowedExchange(DataTable dtExchange, string strExchangeCodes, bool bIsAdmin)
        {
            DataView dvExchange = new DataView(dtExchange);
            // Admins keep every row and others only rows with bClientAllowed set; a code list
            // narrows further. For example, a non-admin with "1" gets bClientAllowed = 1 AND
            // nExchangeCode IN (1); a blank list adds nothing. ToTable returns a copy and leaves
            // dtExchange untouched.
            dvExchange.RowFilter = (bIsAdmin ? "1 = 1" : "bClientAllowed = 1") + (strExchangeCodes.Trim().Length == 0
                ? string.Empty : " AND nExchangeCode IN (" + strExchangeCodes + ")");
            return dvExchange.ToTable();
        }

        // 
        // Tables: [0] AMC codes, [1] schemes of the XPlaza group, [2] options (exchange 0: every one)
        // 
        public static GenericResponse GetMastersList(string strConString, int nXPlazaGroupId, int nExchangeCode)
        {
            GenericResponse oResponse = new GenericResponse();
            string strSchemes = " FROM SCHEME_MASTER WHERE nXPlazaGroupId = @p0 AND (@p1 = 0 OR nExchangeCode = @p1);";
            // The three statements share one parameter set, and @p1 = 0 turns the exchange filter
            // off in each.
            oResponse.ResponseDataset = DataAccess.ExecuteDataSet(strConString,
                "SELECT DISTINCT sAMCCode" + strSchemes + "SELECT *" + strSchemes +
                "SELECT * FROM OPTION_MASTER WHERE @p1 = 0 OR nExchangeCode = @p1", nXPlazaGroupId, nExchangeCode);
            oResponse.ResponseStatus = true;
            return oResponse;
        }

        public static string CreateExchOptionList(DataTable dtExchange, DataTable dtOption)
        {
            List<string> lstOptions = new List<string>();
            foreach (DataRow drOption in dtOption.Rows)
            {
                // An option is kept only when its exchange is in dtExchange. Options G Growth and
                // D Dividend on exchange 1 give 1`G`Growth|1`D`Dividend, and no matches give an
                // empty string.
                if (dtExchange.Select("nExchangeCode = " + drOption["nExchangeCode"]).Length > 0)
                {
                    lstOptions.Add(drOption["nExchangeCode"] + "`" + drOption["sOptionCode"] + "`" + drOption["sOptionName"]);
                }
            }
            return string.Join("|", lstOptions);
        }

        public static GenericResponse GetUserFolioDetails(string strUserId, string strGroupId, string strAMCCode,
            string strConString)
        {
            GenericResponse oResponse = new GenericResponse();
            // Each row is one AMC`folio text, sorted by AMC and then folio; an empty AMC code
            // returns the folios of every AMC.
            oResponse.ResponseDataset = DataAccess.ExecuteDataSet(strConString,
                "SELECT sAMCCode || '`' || sFolioNo AS sFolioNo FROM USER_FOLIO WHERE sUserId = @p0 AND sGroupId = @p1 " +
                "AND (@p2 = '' OR sAMCCode = @p2) ORDER BY sAMCCode, sFolioNo", strUserId, strGroupId, strAMCCode);
            oResponse.ResponseStatus = true;
            return oResponse;
        }

        public static double GetAvailableBalance(string strClientId, string strGroupId, int nSegment, string strOMConString)
        {
            DataTable dtLimit = DataAccess.ExecuteDataSet(strOMConString,
                "SELECT nAvailableBalance FROM RMS_LIMIT WHERE sUserId = @p0 AND sGroupId = @p1 AND nSegment = @p2",
                strClientId, strGroupId, nSegment).Tables[0];
            // Reads the OM database, not the MF one; with no limit row the balance is 0.
            return dtLimit.Rows.Count > 0 ? Convert.ToDouble(dtLimit.Rows[0][0]) : 0;
        }

        // 
        // Mode S (preview) checks the order, mode C checks and stores it; each failing rule adds its message
        // 
        public static GenericResponse SubmitTransaction(TransactionDetails oTxn, bool bXPlazaStatus)
        {
            GenericResponse oResponse = new GenericResponse();
            // Only the connection comes from the session user; the order's user and group are the
            // ones in oTxn.
            string strConString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
            string strToday = DateTime.Now.ToString("yyyy-MM-dd");
            // strToday dates the duplicate check and the stored order. strNow, kept to the
            // millisecond, becomes sLastUpdateTime and is the token that MF207 later compares.
            string strNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            bool bModify = oTxn.TransactionMode == ((int)MFEnum.TransactionMode.Modify).ToString();
            bool bRedeem = oTxn.TransactionType == "R";
            DataTable dtScheme = DataAccess.ExecuteDataSet(strConString, "SELECT sSchemeName, nMinAmount FROM " +
                "SCHEME_MASTER WHERE nExchangeCode = @p0 AND sSchemeCode = @p1 AND instr(sTransTypes, @p2) > 0",
                oTxn.ExchangeCode, oTxn.SchemeCode, oTxn.TransactionType).Tables[0];
            bool bScheme = dtScheme.Rows.Count > 0;

            // Every value is computed while the dictionary is built. The && short-circuits keep
            // Rows[0] from running without a scheme, and run the MF206 query only for new orders
            // and the MF207 query only for modifications. MF204 requires a folio for a redemption
            // unless the allocation mode is D. MF205 requires units or an amount above zero unless
            // CloseAccount is Y. MF207 fails once the row's sLastUpdateTime differs from the time
            // the caller read.
            Dictionary<string, bool> dictFailedRules = new Dictionary<string, bool>
            {
                { "MF202", !bScheme },
                { "MF203", oTxn.TransactionType == "P" && bScheme
                    && oTxn.Amount < Convert.ToDouble(dtScheme.Rows[0]["nMinAmount"]) },
                { "MF204", bRedeem && oTxn.AllocationMode != "D" && oTxn.FolioNo.Length == 0 },
                { "MF205", bRedeem && oTxn.CloseAccount != "Y" && oTxn.Units <= 0 && oTxn.Amount <= 0 },
                // 
                // Duplicate check: the same order already placed today
                // 
                { "MF206", !bModify && DataAccess.ExecuteDataSet(strConString, "SELECT 1 FROM MF_ORDER WHERE " +
                    "sUserId = @p0 AND sGroupId = @p1 AND sSchemeCode = @p2 AND sFolioNo = @p3 AND sTransactionType = @p4 " +
                    "AND nAmount = @p5 AND nUnits = @p6 AND sOrderDate = @p7", oTxn.UserId, oTxn.GroupId, oTxn.SchemeCode,
                    oTxn.FolioNo, oTxn.TransactionType, oTxn.Amount, oTxn.Units, strToday).Tables[0].Rows.Count > 0 },
                // 
                // A modified order must not have changed since the order book read it
                // 
                { "MF207", bModify && DataAccess.ExecuteDataSet(strConString, "SELECT 1 FROM MF_ORDER WHERE " +
                    "nOrderNo = @p0 AND sUserId = @p1 AND sGroupId = @p2 AND sLastUpdateTime = @p3", oTxn.TransactionSeqNo,
                    oTxn.UserId, oTxn.GroupId, oTxn.LastUpdateTime).Tables[0].Rows.Count == 0 }
            };
            foreach (KeyValuePair<string, bool> kvRule in dictFailedRules)
            {
                if (kvRule.Value)
                {
                    // Each failing rule costs one MSG_MASTER query.
                    oResponse.Messages.Add(MsgManager.GetMsgCodeValue(kvRule.Key));
                }
            }
            // Any failure returns with ResponseStatus false and nothing written.
            if (oResponse.Messages.Count > 0)
            {
                return oResponse;
            }

            if (oTxn.OEUIMode == "S")
            {
                // This is the preview: MF208 text plus the scheme name, such as Alpha Equity
                // Growth. Rows[0] exists because MF202 passed.
                oResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF208") + " " + dtScheme.Rows[0]["sSchemeName"]);
            }
            else if (bModify)
            {
                // Updates by order number alone, because MF207 already matched user and group.
                // Writing strNow makes the time held by any other copy of the page fail MF207.
                DataAccess.ExecuteNonQuery(strConString, "UPDATE MF_ORDER SET nAmount = @p0, nUnits = @p1, " +
                    "sFolioNo = @p2, sRemarks = @p3, nOldAmount = @p4, sLastUpdateTime = @p5 WHERE nOrderNo = @p6",
                    oTxn.Amount, oTxn.Units, oTxn.FolioNo, oTxn.Remarks, oTxn.OldAmount, strNow, oTxn.TransactionSeqNo);
            }
            else
            {
                // Values are positional, so their order must follow MF_ORDER's columns. The tests
                // read the leading NULL back as the order number, and the other NULL leaves the
                // column after the amount empty.
                DataAccess.ExecuteNonQuery(strConString, "INSERT INTO MF_ORDER VALUES (NULL, @p0, @p1, @p2, @p3, @p4, " +
                    "@p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, NULL, @p16, @p17, @p18)", oTxn.UserId,
                    oTxn.GroupId, oTxn.AdminWAUserId, oTxn.ClientIPAddress, oTxn.ServerIPAddress, oTxn.AllocationMode,
                    oTxn.FolioNo, oTxn.ExchangeCode, oTxn.SchemeCode, oTxn.AMCCode, oTxn.TransactionType, oTxn.Remarks,
                    oTxn.CloseAccount, oTxn.RedeemOption, oTxn.Units, oTxn.Amount, bXPlazaStatus, strToday, strNow);
            }
            oResponse.ResponseStatus = true;
            return oResponse;
        }
    }
}
