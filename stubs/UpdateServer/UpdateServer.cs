// Stand-in for the update server that BLDC_CTRL2 asks for new versions (the real one can't be had):
// answers GET api/Software/GetSoftwareVersion?name=NAME from the records in its own data file, and
// serves the files of a folder for the download address.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace UpdateServer
{
    public class SoftwareServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFile;
        private readonly string filesFolder;

        /// <param name="prefix">the address served, such as http://127.0.0.1:5080/</param>
        /// <param name="dataFile">a JSON array of software records</param>
        /// <param name="filesFolder">the folder whose files are served for downloads</param>
        public SoftwareServer(string prefix, string dataFile, string filesFolder)
        {
            listener.Prefixes.Add(prefix);
            this.dataFile = dataFile;
            this.filesFolder = filesFolder;
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (path.Equals("api/Software/GetSoftwareVersion", StringComparison.OrdinalIgnoreCase))
            {
                string name = context.Request.QueryString["name"];
                Write(context.Response, "application/json", Encoding.UTF8.GetBytes(GetSoftwareVersion(name)));
                return;
            }

            string file = filesFolder == null ? null : Path.Combine(filesFolder, Path.GetFileName(path));
            if (file != null && File.Exists(file))
            {
                Write(context.Response, "application/octet-stream", File.ReadAllBytes(file));
                return;
            }
            context.Response.StatusCode = 404;
        }

        /// <summary>
        /// The ApiResponse&lt;SoftwareDto&gt; JSON for the record of that name.
        /// </summary>
        public string GetSoftwareVersion(string name)
        {
            var records = JsonNode.Parse(File.ReadAllText(dataFile)).AsArray();
            var record = records.FirstOrDefault(r => (string)r["Name"] == name);
            var response = new JsonObject
            {
                ["Status"] = record != null,
                ["Message"] = record != null ? "" : "No software named " + name,
                ["Result"] = record?.DeepClone()
            };
            return response.ToJsonString();
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }

    public static class Program
    {
        /// <summary>
        /// UpdateServer [address] [port] [data file] [files folder]; by default 127.0.0.1 5080,
        /// software.json beside the program and the folder files beside it.
        /// </summary>
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            string port = args.Length > 1 ? args[1] : "5080";
            string data = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "software.json");
            string files = args.Length > 3 ? args[3] : Path.Combine(AppContext.BaseDirectory, "files");

            var server = new SoftwareServer("http://" + address + ":" + port + "/", data, files);
            server.Start();
            Console.WriteLine("Update server on http://" + address + ":" + port + "/, records " + data + ", files " + files);
            Console.WriteLine("Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
