/*
 * Builds and shows a fixed-layout dialog that announces a newer program version. The dialog lists
 * the changes of each published version above the running one, shows a clickable download address
 * and has an OK button. ShowForm takes the first open form as owner. When called from another
 * thread, ShowForm re-enters itself through that form's Invoke, so the dialog is created and shown
 * on the owner's UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PRILARIX.Programs.Utils;

namespace PRILARIX.Programs.Versions.Gui
{
    public class NewVersionForm : Form {
      public NewVersionForm(UpdateInfo inf, jwVersion currentVersion) {
        Text = "Nová verze";
        ClientSize = new Size(400, 300);
        Label info = new Label();
        info.SetBounds(10, 10, 380, 45);
        info.Text = "Je k dispozici nová verze programu " + inf.Program + ".\nVaše verze: " + currentVersion
          + "\nNejnovější verze: " + inf.VerzeNaInternetu;
        TextBox changes = new TextBox();
        changes.SetBounds(10, 60, 380, 170);
        changes.Multiline = true;
        changes.ReadOnly = true;
        changes.ScrollBars = ScrollBars.Vertical;
        foreach (UpdateInfoVersion uiv in inf.Versions) {
          // Only versions strictly newer than the running one add text, so equal or older entries
          // are skipped and the box stays empty if none is newer.
          if (uiv > currentVersion)
            changes.Text += "Verze " + (jwVersion)uiv + ":\r\n" + String.Join("\r\n", uiv.Changes) + "\r\n\r\n";
        }
        LinkLabel link = new LinkLabel();
        link.SetBounds(10, 240, 380, 20);
        link.Text = inf.Url;
        link.LinkClicked += delegate { Functions.ExecuteFile(inf.Url); };
        Button ok = new Button();
        ok.SetBounds(315, 265, 75, 25);
        ok.Text = "OK";
        // DialogResult.OK makes the button close the modal dialog, and AcceptButton lets the Enter
        // key do the same.
        ok.DialogResult = DialogResult.OK;
        AcceptButton = ok;
        Controls.AddRange(new Control[] { info, changes, link, ok });
      }

      /// <summary>
      /// Shows the dialog modally over the program's open window; from another thread it is
      /// shown through that window's thread, since a form of a background thread may not appear.
      /// </summary>
      public static void ShowForm(UpdateInfo inf, jwVersion currentVersion) {
        Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
        if (owner != null && owner.InvokeRequired) {
          // Invoke is synchronous, so the calling thread waits here until the user closes the
          // dialog on the owner's thread.
          owner.Invoke(new MethodInvoker(delegate { ShowForm(inf, currentVersion); }));
          return;
        }
        using (NewVersionForm form = new NewVersionForm(inf, currentVersion)) {
          form.ShowDialog(owner);
        }
      }
    }
}
