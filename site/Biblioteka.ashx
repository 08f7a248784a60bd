<%@ WebHandler Language="C#" Class="Biblioteka" %>

using System;
using System.Data;
using System.Reflection;
using System.Web;

// Serves the site's pages every public BibliotekaDataAccess method: ?metoda=insertPisca&ime=Ivo&prezime=Andric
public class Biblioteka : IHttpHandler
{
    public bool IsReusable
    {
        get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
        MethodInfo metoda = typeof(BibliotekaDataAccess).GetMethod(context.Request.QueryString["metoda"]);
        ParameterInfo[] parametri = metoda.GetParameters();
        object[] vrijednosti = new object[parametri.Length];
        for (int i = 0; i < parametri.Length; i++)
        {
            if (!parametri[i].IsOut)
                vrijednosti[i] = Convert.ChangeType(context.Request.QueryString[parametri[i].Name], parametri[i].ParameterType);
        }
        object rezultat = metoda.Invoke(metoda.IsStatic ? null : new BibliotekaDataAccess(), vrijednosti);

        context.Response.ContentType = "text/plain";
        DataTable tablica = rezultat as DataTable;
        if (tablica == null)
            context.Response.Write(rezultat);
        else
            foreach (DataRow red in tablica.Rows)
                context.Response.Write(string.Join("\t", red.ItemArray) + "\n");
    }
}
