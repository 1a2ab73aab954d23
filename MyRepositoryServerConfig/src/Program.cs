using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Common;
using Raltanex.Utils;
using Raltanex.Utils.Exceptions;

namespace MyRepositoryServerConfig
{
    static class Program
    {
        /// <summary>
        /// Opens MainForm on the server's settings file beside the exe, in the saved language; an
        /// exception a handler throws is shown to the user.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => MessageBoxUtils.ErrorOk(ExceptionUtils.AddInnerMessages(e.Exception));

            CultureInfo language = new CultureInfo(Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage);
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = language;

            ServerSettings settings = new ServerSettings(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MyRepositoryServer.config"));
            Application.Run(new MainForm(settings));
        }
    }
}
