/*
 * Wraps MessageBox.Show as information and error dialogs, each with an OK button and a matching
 * icon. The shorter overloads pass a default caption to the full overloads.
 */
using System;
using System.Windows.Forms;

namespace PRILARIX.Programs.Utils
{
    public static class jwMessageBox
    {
        public static void ShowInfo(string message)
        {
            ShowInfo(message, "Informace");
        }

        public static void ShowInfo(string message, string caption)
        {
            MessageBox.Show(
                message,
                caption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        public static void ShowError(string message, Exception ex)
        {
            ShowError(message, "Chyba", ex);
        }

        public static void ShowError(string message, string caption, Exception ex)
        {
            // A null exception leaves the message unchanged. Otherwise the exception's text is
            // appended after a blank line.
            if (ex != null) message += "\n\nText chyby: " + ex.Message;

            MessageBox.Show(
                message,
                caption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }
}
