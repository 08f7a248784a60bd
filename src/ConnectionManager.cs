/*
 * Opens a new Jet OLEDB connection to Biblioteka.mdb in the directory Server.MapPath(".") maps to;
 * callers receive it open and must close it themselves.
 */
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class ConnectionManager
{
    public OleDbConnection connection;

    public static OleDbConnection getConnection()
    {
        System.Web.UI.Page page = new System.Web.UI.Page();
        string connectionString =
            "Provider=Microsoft.JET.OLEDB.4.0;" +
        "Data Source=" + page.Server.MapPath(".") + "/Biblioteka.mdb";
        OleDbConnection connection = new OleDbConnection(connectionString);
        connection.Open();
        return connection;
    }

}
