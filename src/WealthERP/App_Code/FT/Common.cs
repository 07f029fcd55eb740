// 
// SessionManager here is the login stand-in: WealthERP's sign-in is not part of this project. When the
// Session holds no user, the USER_MASTER row of the LoginUserId setting is kept in the Session as the user.
// 
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using Mono.Data.Sqlite;

using FT.MutualFundBL;

namespace FT
{
    /// <summary>
    /// FILESFolder is read once per application domain, when the class is first used; a missing
    /// setting leaves it null.
    /// </summary>
    public class BasePage : Page
    {
        protected static string FILESFolder = ConfigurationManager.AppSettings["FILESFolder"];
    }

    /// <summary>
    /// Each new UserInfo reads both connection strings again; a missing connection string name
    /// makes its initializer throw, because the lookup then returns null.
    /// </summary>
    public class UserInfo
    {
        public string MFConString = ConfigurationManager.ConnectionStrings["MFConString"].ConnectionString;
        public string OMConString = ConfigurationManager.ConnectionStrings["OMConString"].ConnectionString;
    }

    public class LoginUser
    {
        public string UserId, GroupId, UserUniqueId;
        public bool OdinUser;
        public int XPlazaGroupId;
        public UserInfo UserInfo;
    }

    public static class SessionManager
    {
        /// <summary>
        /// Builds the user once per Session and then reuses it. It needs a current HttpContext with
        /// session state, and the LoginUserId setting must match a USER_MASTER row, because Rows[0]
        /// throws on an empty result.
        /// </summary>
        public static LoginUser GetLoggedinUser
        {
            get
            {
                LoginUser oUser = HttpContext.Current.Session["LoginUser"] as LoginUser;
                if (oUser == null)
                {
                    UserInfo oUserInfo = new UserInfo();
                    DataRow drUser = DataAccess.ExecuteDataSet(oUserInfo.MFConString,
                        "SELECT * FROM USER_MASTER WHERE sUserId = @p0",
                        ConfigurationManager.AppSettings["LoginUserId"]).Tables[0].Rows[0];
                    oUser = new LoginUser();
                    oUser.UserId = drUser["sUserId"].ToString();
                    oUser.GroupId = drUser["sGroupId"].ToString();
                    oUser.UserUniqueId = drUser["sUniqueId"].ToString();
                    // DBNull in bOdinUser or nXPlazaGroupId makes these conversions throw, so
                    // those columns must hold values.
                    oUser.OdinUser = Convert.ToBoolean(drUser["bOdinUser"]);
                    oUser.XPlazaGroupId = Convert.ToInt32(drUser["nXPlazaGroupId"]);
                    oUser.UserInfo = oUserInfo;
                    // Later calls skip the query because the object is kept in the Session; other
                    // code reaches the connection strings through this user's UserInfo.
                    HttpContext.Current.Session["LoginUser"] = oUser;
                }
                return oUser;
            }
        }
    }

    // 
    // The one place that opens connections; parameters are named @p0, @p1 ...
    // 
    public static class DataAccess
    {
        private static SqliteCommand CreateCommand(SqliteConnection oConnection, string strSql, object[] arParams)
        {
            SqliteCommand oCommand = new SqliteCommand(strSql, oConnection);
            for (int i = 0; i < arParams.Length; i++)
            {
                oCommand.Parameters.AddWithValue("@p" + i, arParams[i]);
            }
            return oCommand;
        }

        /// <summary>
        /// The adapter opens and closes the connection itself. A SQL text with several SELECT
        /// statements fills one table per statement, in order, and GetMastersList relies on this.
        /// </summary>
        public static DataSet ExecuteDataSet(string strConString, string strSql, params object[] arParams)
        {
            DataSet dsResult = new DataSet();
            using (SqliteConnection oConnection = new SqliteConnection(strConString))
            {
                new SqliteDataAdapter(CreateCommand(oConnection, strSql, arParams)).Fill(dsResult);
            }
            return dsResult;
        }

        public static int ExecuteNonQuery(string strConString, string strSql, params object[] arParams)
        {
            using (SqliteConnection oConnection = new SqliteConnection(strConString))
            {
                // ExecuteNonQuery needs an open connection, unlike the adapter path; it returns
                // the affected row count.
                oConnection.Open();
                return CreateCommand(oConnection, strSql, arParams).ExecuteNonQuery();
            }
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, bool bStackTrace, Exception ex)
        {
            // The flag chooses between ex.ToString(), which adds the type and stack trace, and
            // ex.Message alone.
            WriteLog(strPage, strMethod, bStackTrace ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string strPage, string strMethod, string strMessage)
        {
            // Appends one line to App_Data/ErrorLog.txt under the application root and creates the
            // file if it is absent; the line holds local time as yyyy-MM-dd HH:mm:ss, then page,
            // method, a colon and the message.
            File.AppendAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "ErrorLog.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": " + strMessage
                + Environment.NewLine);
        }
    }

    public static class CacheManager
    {
        /// <summary>
        /// The cache is application-wide, so one key serves every user. On a miss, the enum name
        /// becomes the table name, so nTableType 1 reads EXCHANGE_MASTER; the table is stored
        /// without an expiry.
        /// </summary>
        public static DataTable GetMFMasterFromCache(int nTableType, string strCacheKey)
        {
            DataTable dtMaster = HttpRuntime.Cache[strCacheKey] as DataTable;
            if (dtMaster == null)
            {
                dtMaster = DataAccess.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.MFConString,
                    "SELECT * FROM " + (MFEnum.MFMasterTableTypes)nTableType).Tables[0];
                HttpRuntime.Cache.Insert(strCacheKey, dtMaster);
            }
            return dtMaster;
        }
    }

    public static class Utility
    {
        public static string GetClientIpAddress(Page oPage)
        {
            // UserHostAddress is the remote address of the connection as this server sees it.
            return oPage.Request.UserHostAddress;
        }

        public static string GetWebServerIPAddress()
        {
            return HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
        }
    }
}
