/*
 * Tests of the update dialog shown from a background check while a main window runs its own
 * message loop on a separate STA thread. The constructor waits until that window is shown. It then
 * writes an update file with the single version 1.2, and the tests pass that file's path as the
 * check address.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PRILARIX.Programs.Versions;
using PRILARIX.Programs.Versions.Gui;
using Xunit;

namespace Tests
{
    public class VersionsGuiTests : IDisposable {
      Form window;
      Thread windowThread;
      string file = Path.GetTempFileName();

      // The update check runs as in the program: started while a main window runs on its own thread.
      public VersionsGuiTests() {
        var shown = new ManualResetEvent(false);
        windowThread = new Thread(() => {
          window = new Form();
          window.Shown += delegate { shown.Set(); };
          Application.Run(window);
        });
        windowThread.SetApartmentState(ApartmentState.STA);
        windowThread.IsBackground = true;
        windowThread.Start();
        // Waiting for Shown ensures window is assigned and its handle exists before the check can
        // take it as the dialog's owner.
        shown.WaitOne();

        var info = new UpdateInfo { Program = "jwDVRMStoMPEG", Url = "http://localhost/setup.zip" };
        info.Versions.Add(new UpdateInfoVersion { Major = 1, Minor = 2 });
        info.SaveToFile(file);
      }

      public void Dispose() {
        Dialogs.Close(window);
        windowThread.Join(5000);
        File.Delete(file);
      }

      static Form CheckForNewVersion(string url, jwVersion currentVersion, int milliseconds) {
        new NewVersionThread().SearchForNewVersion(url, currentVersion);
        return Dialogs.WaitFor(f => f is NewVersionForm, milliseconds);
      }

      [Fact]
      public void NewerVersionShowsTheDialogOverTheWindow() {
        Form dialog = CheckForNewVersion(file, new jwVersion(1, 1), 10000);
        Assert.NotNull(dialog);
        Assert.Same(window, dialog.Owner);
        // InvokeRequired is read on the window's thread, and false there means the dialog belongs
        // to that same thread.
        Assert.True((bool)window.Invoke(new Func<bool>(() => !dialog.InvokeRequired)), "shown on the window's thread");
        Dialogs.Close(dialog);
      }

      [Fact]
      public void EqualVersionOrDeadAddressShowsNoDialog() {
        Assert.Null(CheckForNewVersion(file, new jwVersion(1, 2), 2000));
        // An address on port 1 cannot be downloaded, and that failure must also end without any
        // dialog.
        Assert.Null(CheckForNewVersion("http://localhost:1/none.xml", new jwVersion(1, 1), 2000));
      }
    }
}
