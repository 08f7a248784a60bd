using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.Hosting;

// A fresh copy of the site, hosted in-process by Mono's ASP.NET: Biblioteka.ashx, bin/ and a new Biblioteka.mdb.
public class Sajt : MarshalByRefObject
{
    public static Sajt Novi()
    {
        string izvor = AppDomain.CurrentDomain.BaseDirectory;
        // A new folder for each site keeps any two tests from sharing a database.
        string sajt = Path.Combine(Path.GetTempPath(), "biblioteka-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(sajt, "bin"));
        foreach (string dll in Directory.GetFiles(izvor, "*.dll"))
            File.Copy(dll, Path.Combine(sajt, "bin", Path.GetFileName(dll)));
        File.Copy(Path.Combine(izvor, "Biblioteka.ashx"), Path.Combine(sajt, "Biblioteka.ashx"));
        // The schema comes from Biblioteka.sql. Waiting lets the file exist before the site opens
        // it, since the connection fails on a missing file.
        Process.Start(new ProcessStartInfo("sqlite3", "Biblioteka.mdb \".read '" + Path.Combine(izvor, "Biblioteka.sql") + "'\"")
            { WorkingDirectory = sajt, UseShellExecute = false }).WaitForExit();
        // Each site's file watchers take about ten inotify instances, and a user may have only 128; the tests need none.
        Environment.SetEnvironmentVariable("MONO_MANAGED_WATCHER", "disabled");
        // The host runs in its own AppDomain rooted at the folder, hence MarshalByRefObject and
        // the DLLs in bin.
        return (Sajt)ApplicationHost.CreateApplicationHost(typeof(Sajt), "/", sajt);
    }

    public string Posalji(string upit)
    {
        StringWriter odgovor = new StringWriter();
        HttpRuntime.ProcessRequest(new SimpleWorkerRequest("Biblioteka.ashx", upit, odgovor));
        return odgovor.ToString();
    }
}
