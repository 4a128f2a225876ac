/*
 * Wraps one string as ValueString; the constructor sets it and callers may replace it later.
 */
using NLog;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;

namespace Solrovio.Helper {
    public class ComboBoxItemString {
        public string ValueString { get; set; }

        public ComboBoxItemString(string value) {
            ValueString = value;
        }
    }
}
