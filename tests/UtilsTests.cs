/*
 * Tests of the size formatter, of starting external programs, and of two thread helpers: a stop
 * flag shared with workers and a counter whose Inc can block at a cap.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRILARIX.Programs.Utils;
using PRILARIX.Programs.Utils.Threads;
using Xunit;

namespace Tests
{
    public class UtilsTests
    {
        [Fact]
        public void SizeToStringUsesKBBelowOneMBAndMBFromIt()
        {
            // The culture fixes the separators. Invariant culture gives a decimal point and a
            // thousands comma, so 1,048,575 bytes, just below one MB, rounds to 1,024 KB. Czech
            // culture gives a decimal comma.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("1.5 KB", Functions.SizeToString(1536));
            Assert.Equal("1,024 KB", Functions.SizeToString(1024 * 1024 - 1));
            Assert.Equal("1 MB", Functions.SizeToString(1024 * 1024));
            Assert.Equal("1.5 MB", Functions.SizeToString(1572864));

            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            Assert.Equal("1,5 KB", Functions.SizeToString(1536));
        }

        [Fact]
        public void ExecuteFileWaitsForTheProgram()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // With the trailing arguments true, ExecuteFile is expected to return only after the
            // shell has slept and written the file, and the existence check right after depends on
            // that.
            Functions.ExecuteFile("/bin/sh", "-c \"sleep 0.3; echo done > " + file + "\"", true, true);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Fact]
        public async Task ExecuteFileShowsAStartFailureAndDoesNotThrow()
        {
            // A parallel task closes the first visible form it finds within ten seconds, which is
            // expected to be the error dialog for the failed start; the test fails if none
            // appears.
            Task<bool> closer = Task.Run(() =>
            {
                var dialog = Dialogs.WaitFor(f => true, 10000);
                if (dialog != null) Dialogs.Close(dialog);
                return dialog != null;
            });
            Functions.ExecuteFile("/nonexistent/program");
            Assert.True(await closer);
        }

        [Fact]
        public void ThreadStopperStopsAWorker()
        {
            var stopper = new ThreadStopper();
            var worker = new Thread(() => { while (!stopper.IsStoped) Thread.Sleep(10); });
            worker.Start();
            Assert.False(worker.Join(100));
            stopper.StopThreads();
            Assert.True(worker.Join(5000));
        }

        [Fact]
        public void ThreadCounterIncWaitsAtTheCapUntilDec()
        {
            var counter = new ThreadCounter(1);
            counter.Inc();
            var worker = new Thread(counter.Inc);
            worker.Start();
            // With a cap of 1 and one Inc done, the second Inc blocks, so the join times out and
            // the count stays 1. After Dec the blocked Inc proceeds and the count is 1 again.
            Assert.False(worker.Join(200));
            Assert.Equal(1, counter.Count);
            counter.Dec();
            Assert.True(worker.Join(5000));
            Assert.Equal(1, counter.Count);
        }

        [Fact]
        public void ThreadCounterWithoutCapNeverWaits()
        {
            var counter = new ThreadCounter(0);
            counter.Inc();
            counter.Inc();
            Assert.Equal(2, counter.Count);
            counter.Dec();
            counter.Dec();
            Assert.True(counter.IsZero);
        }
    }
}
