/*
 * Reads and sets the client id and group fields of the search control and fills the group list. It
 * answers whether a client exists, allows a product or has bOdinUser set, each with one
 * USER_MASTER query through HasClient.
 */
using System.Web.UI;

using FT;

public partial class UserControls_ClientIdSearch : UserControl
{
    public string ClientId
    {
        // Trimmed so stray spaces do not defeat the lookups.
        get { return txtClientId.Text.Trim(); }
        set { txtClientId.Text = value; }
    }

    public string GroupId
    {
        get { return ddlGroupId.SelectedValue; }
        set { ddlGroupId.SelectedValue = value; }
    }

    public bool Enabled
    {
        set
        {
            txtClientId.Enabled = value;
            ddlGroupId.Enabled = value;
        }
    }

    public void BindGroupId()
    {
        ddlGroupId.DataSource = DataAccess.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.MFConString,
            "SELECT DISTINCT sGroupId FROM USER_MASTER ORDER BY sGroupId");
        ddlGroupId.DataTextField = "sGroupId";
        ddlGroupId.DataValueField = "sGroupId";
        ddlGroupId.DataBind();
    }

    public bool ValidateClientId(string strClientId, string strGroupId)
    {
        return HasClient(strClientId, strGroupId, string.Empty);
    }

    public bool ValidateProductAllowed(string strClientId, string strGroupId, int nProduct)
    {
        // A bit test: with nProduct 2, a row with nProductAllowed 3 passes, since 3 & 2 is 2, and
        // a row with 1 fails.
        return HasClient(strClientId, strGroupId, " AND (nProductAllowed & " + nProduct + ") <> 0");
    }

    public bool IsOdinUser(string strClientId, string strGroupId)
    {
        return HasClient(strClientId, strGroupId, " AND bOdinUser = 1");
    }

    private bool HasClient(string strClientId, string strGroupId, string strCondition)
    {
        // The extra condition is appended after the id and group match.
        return DataAccess.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.MFConString,
            "SELECT 1 FROM USER_MASTER WHERE sUserId = @p0 AND sGroupId = @p1" + strCondition,
            strClientId, strGroupId).Tables[0].Rows.Count > 0;
    }
}
