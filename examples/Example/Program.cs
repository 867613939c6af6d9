/*
 * Runs the client libraries in order against one server. It prints Ping's result and asks the data
 * service whether this user may connect, stopping with exit code 1 if refused. It then saves the
 * connection, lists recent ones, uploads the given file and hands any pending print document to
 * the shared background print process. Last, it shows the user's upload and download files in a
 * list inside a window started through a splash context, and disconnects when that window closes.
 * A BusinessException from any step prints its message and gives exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.RDP.Client.BAL;
using Zalviria.RDP.Common.Enumerations;
using Zalviria.Win.Core.AppContext;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Example
{
    /// <summary>
    /// An example caller of the libraries: Example SERVER USERNAME FILE.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // All three arguments are needed: with fewer, indexing args throws here, before the
            // try, so the program ends with an unhandled exception rather than exit code 1.
            string server = args[0], username = args[1], file = args[2];

            try
            {
                Console.WriteLine("Ping {0}: {1}", server, RemoteConnection.Ping(server));

                var connection = new RemoteConnection() { Server = server, AccessedBy = Environment.UserName, AccessedOn = DateTime.Now };
                KeyValuePair<bool, string> connected = connection.ConnectSafe(server, username);
                Console.WriteLine(connected.Value);
                // Value holds the service's message either way, so it is printed before the
                // refusal is checked.
                if (!connected.Key) return 1;

                connection.Save();
                foreach (RemoteConnection recent in connection.List(DataSelection.Recent5))
                    Console.WriteLine("Recent: {0}", recent.Server);

                var files = new FileManager(server, username);
                files.UploadFile(file);
                Console.WriteLine("Uploaded {0}", file);

                string document = ServiceWrapper.DownloadPrintDocument(server, username);
                // An empty name means no document was pending, as the tests check.
                if (document.Length > 0)
                {
                    Console.WriteLine("Printing {0}", document);
                    // The process is one shared instance, so its Argument must be set before each
                    // Execute.
                    PrintDocumentBackgroundProcess.Instance.Argument = new PrintDocumentBackgroundProcess.InputArgs() { File = document };
                    PrintDocumentBackgroundProcess.Instance.Execute();
                }

                var list = new ListViewEx() { Dock = DockStyle.Fill, View = View.Details };
                list.Columns.Add("Name", 200);
                list.Columns.Add("Full path", 400);
                IDictionary<string, object> listing = files.ListFiles();
                // The listing also holds the two folder paths as plain strings, so only these two
                // keys are cast to pairs of file name and full path.
                foreach (string key in new[] { "UploadFiles", "DownloadFiles" })
                    foreach (KeyValuePair<string, string> pair in (IEnumerable<KeyValuePair<string, string>>)listing[key])
                        list.Items.Add(new ListViewItem(new[] { pair.Key, pair.Value }));

                var main = new Form() { Text = username + " on " + server, Width = 640, Height = 400 };
                main.Controls.Add(list);
                // Frees the user's connection on the service, so the user can connect again from
                // another machine.
                main.FormClosed += (sender, e) => ServiceWrapper.DisconnectSafe(server, username);

                // Blocks in the message loop; 0 is returned only after it ends.
                Application.Run(new SplashApplicationContext(main, new Form() { Text = "Splash" }, 2));
                return 0;
            }
            catch (BusinessException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
