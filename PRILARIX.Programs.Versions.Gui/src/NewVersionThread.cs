/*
 * Checks for a newer version on a background thread: SearchForNewVersion packs the URL, current
 * version and callback into ThreadStartParams, and ThreadFunc downloads UpdateInfo, invoking the
 * callback that shows NewVersionForm only when the online version is greater.
 */
using System;
using System.Threading;

namespace PRILARIX.Programs.Versions.Gui
{
    public class NewVersionThread : IDisposable {
      public delegate void NewVersionFound(UpdateInfo inf, jwVersion currentVersion);
      Thread thread = null;

      private class ThreadStartParams {
        public string Url;
        public jwVersion CurrentVersion;
        public NewVersionFound OnNewVersionFound;
        public ThreadStartParams(string url, jwVersion currentVersion, NewVersionFound onNewVersionFound) {
          this.Url = url;
          this.CurrentVersion = currentVersion;
          this.OnNewVersionFound = onNewVersionFound;
        }
      }

      /// <summary>
      /// Runs on the worker thread started by SearchForNewVersion, not on the caller's thread.
      /// </summary>
      void OnNewVersionFound(UpdateInfo inf, jwVersion currentVersion) {
          NewVersionForm.ShowForm(inf, currentVersion);
      }

      public void SearchForNewVersion(string url, jwVersion currentVersion) {
        var prms = new ThreadStartParams(url, currentVersion, OnNewVersionFound);
        // Each call replaces the stored thread, so Dispose reaches only the latest one.
        thread = new Thread(ThreadFunc);
        thread.Start(prms);
      }

      static void ThreadFunc(object prm) {
        ThreadStartParams p = (ThreadStartParams)prm;
        UpdateInfo inf = UpdateInfo.DownloadFromWeb(p.Url);
        // A null download ends the thread with no callback.
        if (inf == null)
          return;
        if (inf.VerzeNaInternetu > p.CurrentVersion) {
          p.OnNewVersionFound.Invoke(inf, p.CurrentVersion);
        }
      }

      public void Dispose() {
        if (thread != null) {
          if (thread.ThreadState != System.Threading.ThreadState.Stopped) {
            // Interrupt takes effect only when the thread blocks in a wait, sleep or join.
            thread.Interrupt();
          }
          thread = null;
        }
      }
    }
}
