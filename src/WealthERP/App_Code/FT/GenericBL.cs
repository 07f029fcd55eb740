/*
 * Reads boolean switches from appSettings once and defines the response object that the mutual
 * fund layer returns. It also resolves message codes and checks ACL rights, each with a single
 * query on the MF database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        /// <summary>
        /// Convert.ToBoolean gives false for a missing setting and throws for any text other than
        /// true or false; a throw here fails the type's initialization.
        /// </summary>
        public static readonly bool IsAdminUser = Convert.ToBoolean(ConfigurationManager.AppSettings["IsAdminUser"]);
        public static readonly bool EXCEPTION_STACKTRACE_STATUS =
            Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
    }

    public static class ConfigManager
    {
        public static readonly bool XPLAZA_STATUS = Convert.ToBoolean(ConfigurationManager.AppSettings["XPLAZA_STATUS"]);
    }

    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public List<string> Messages { get; set; } = new List<string>();
    }

    public static class MsgManager
    {
        public static string GetMsgCodeValue(string strMsgCode)
        {
            // An unknown message code leaves the table empty, and Rows[0] then throws.
            return Convert.ToString(DataAccess.ExecuteDataSet(new UserInfo().MFConString,
                "SELECT sMsgText FROM MSG_MASTER WHERE sMsgCode = @p0", strMsgCode).Tables[0].Rows[0][0]);
        }
    }

    public enum ACLEnum { MFOrderEntry = 101 }

    public static class ACLManager
    {
        public static bool IsACLAllowed(int nACLId)
        {
            // True when any USER_ACL row pairs the session user with the right, for example
            // ACLEnum.MFOrderEntry, which is 101.
            return DataAccess.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.MFConString,
                "SELECT 1 FROM USER_ACL WHERE sUserId = @p0 AND nACLId = @p1",
                SessionManager.GetLoggedinUser.UserId, nACLId).Tables[0].Rows.Count > 0;
        }
    }

    public static class WealthEnum
    {
        // 
        // Bits of USER_MASTER.nProductAllowed
        // 
        public enum ProductAllowed { MutualFund = 2 }
    }
}
