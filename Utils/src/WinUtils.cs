/*
 * Resolves a host text to an IPv4 address, and shows message boxes in fixed button and icon pairs,
 * all captioned with the product name so callers pass only the text.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Raltanex.Utils
{
    public static class NetUtils
    {
        /// <summary>
        /// The first IPv4 address of a host name, or the address itself when one is given.
        /// </summary>
        public static IPAddress GetIpv4Address(string host)
        {
            IPAddress address;
            // TryParse also accepts an IPv6 literal, which comes back as given; only names go
            // through DNS, and there First throws InvalidOperationException when no IPv4 address
            // is returned.
            if (IPAddress.TryParse(host, out address))
                return address;
            return Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
    }

    public static class MessageBoxUtils
    {
        static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Every box takes Application.ProductName as its caption.
            return MessageBox.Show(text, Application.ProductName, buttons, icon);
        }

        public static DialogResult ErrorOk(string text) { return Show(text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        public static DialogResult WarningOk(string text) { return Show(text, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        public static DialogResult InfoOk(string text) { return Show(text, MessageBoxButtons.OK, MessageBoxIcon.Information); }
        public static DialogResult WarningOkCancel(string text) { return Show(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning); }
        public static DialogResult InfoOkCancel(string text) { return Show(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Information); }
        public static DialogResult QuestionOkCancel(string text) { return Show(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question); }
    }
}
