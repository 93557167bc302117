// Stand-in for Microsoft.Web.Administration (the IIS 7+ management API), which the registry does not serve.
// Not an IIS host: ServerManager reads the sites it is told about from a plain text file,
// applicationHost.txt beside the program (or the path in the IIS_APPHOST_FILE variable).
// Lines, tab-separated: "site<TAB>id<TAB>name<TAB>protocol<TAB>bindingInformation",
// "app<TAB>path<TAB>physicalPath" (belongs to the last site), "vdir<TAB>path<TAB>physicalPath"
// (belongs to the last app). No file means no IIS: GetApplicationHostConfiguration throws.
// After Dispose, a site's bindings can no longer be read, as with the real manager's objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        private readonly string file;
        private List<Site> sites;

        public ServerManager()
        {
            file = Environment.GetEnvironmentVariable("IIS_APPHOST_FILE")
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "applicationHost.txt");
        }

        /// <summary>
        /// Hands back the file path as a plain object, not the Configuration object the real
        /// ServerManager returns, so no configuration section can be read from it.
        /// </summary>
        public object GetApplicationHostConfiguration()
        {
            if (!File.Exists(file)) throw new FileNotFoundException("IIS configuration not found", file);
            return file;
        }

        /// <summary>
        /// A plain List&lt;Site&gt;, not the real SiteCollection. It is read from the text file on
        /// first use and kept, so later edits to the file are not seen by the same manager.
        /// </summary>
        public List<Site> Sites
        {
            get
            {
                if (sites == null) sites = Load();
                return sites;
            }
        }

        private List<Site> Load()
        {
            List<Site> result = new List<Site>();
            if (!File.Exists(file)) return result;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('\t');
                if (f[0] == "site" && f.Length >= 5)
                {
                    Site site = new Site { Id = long.Parse(f[1]), Name = f[2] };
                    site.Bindings.Add(new Binding { Protocol = f[3], BindingInformation = f[4] });
                    result.Add(site);
                }
                else if (f[0] == "app" && f.Length >= 3 && result.Count > 0)
                {
                    Application app = new Application { Path = f[1] };
                    app.VirtualDirectories.Add(new VirtualDirectory { Path = "/", PhysicalPath = f[2] });
                    result[result.Count - 1].Applications.Add(app);
                }
                else if (f[0] == "vdir" && f.Length >= 3 && result.Count > 0 && result[result.Count - 1].Applications.Count > 0)
                {
                    ApplicationCollection apps = result[result.Count - 1].Applications;
                    apps[apps.Count - 1].VirtualDirectories.Add(new VirtualDirectory { Path = f[1], PhysicalPath = f[2] });
                }
            }
            return result;
        }

        public void Dispose()
        {
            if (sites != null) sites.ForEach(s => s.Disposed = true);
        }
    }

    public class Site
    {
        public long Id { get; set; }
        public string Name { get; set; }
        internal bool Disposed;
        private readonly BindingCollection bindings = new BindingCollection();
        public BindingCollection Bindings
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("ServerManager");
                return bindings;
            }
        }
        public ApplicationCollection Applications { get; } = new ApplicationCollection();
    }

    public class Binding
    {
        public string Protocol { get; set; }
        public string BindingInformation { get; set; }
        public override string ToString() { return BindingInformation; }
    }

    public class BindingCollection : List<Binding> { }

    public class Application
    {
        public string Path { get; set; }
        public VirtualDirectoryCollection VirtualDirectories { get; } = new VirtualDirectoryCollection();
    }

    public class ApplicationCollection : List<Application>
    {
        public Application this[string path] { get { return Find(a => a.Path == path); } }
    }

    public class VirtualDirectory
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }

    public class VirtualDirectoryCollection : List<VirtualDirectory>
    {
        public VirtualDirectory this[string path] { get { return Find(v => v.Path == path); } }
    }
}
