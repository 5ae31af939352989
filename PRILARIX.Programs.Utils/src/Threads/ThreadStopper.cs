/*
 * Two lock-guarded helpers coordinate worker threads: a one-way stop flag that workers poll, and a
 * counter that limits how many run at once. Inc blocks by spinning until the count is below the
 * limit. Each Inc must be matched by a Dec when the work ends, so that IsZero can show a
 * coordinator that every worker has finished.
 */
using System;
using System.Threading;

namespace PRILARIX.Programs.Utils.Threads
{
    public class ThreadStopper
    {
        private bool isStoped = false;

        private object lck = new object();

        public Boolean IsStoped
        {
            get
            {
                lock (this.lck)
                {
                    return (this.isStoped);
                }
            }
        }

        public ThreadStopper()
        {
        }

        public void StopThreads()
        {
            lock (this.lck)
            {
                // The flag only ever goes from false to true. There is no reset, so stopping again
                // needs a new instance.
                this.isStoped = true;
            }
        }
    }

    public class ThreadCounter
    {
        private object lck = new object();
        private Int32 count = 0;
        private Int32 maxCount = -1;

        public Int32 Count
        {
            get
            {
                lock (this.lck)
                {
                    return this.count;
                }
            }
        }

        public Boolean IsZero
        {
            get
            {
                lock (this.lck)
                {
                    return (this.count == 0);
                }
            }
        }

        public ThreadCounter(int maxCount)
        {
            this.maxCount = maxCount;
        }

        public void Inc()
        {
            while (true)
            {
                lock (lck)
                {
                    // A maxCount of zero or less means no limit. With maxCount 2 and count 2, a
                    // third caller spins here until a Dec lowers count to 1.
                    if (this.count < this.maxCount || this.maxCount <= 0)
                    {
                        this.count++;
                        return;
                    }
                }
                // The sleep is outside the lock so that Dec can take it. Sleep(0) gives up the
                // rest of the time slice instead of burning it.
                Thread.Sleep(0);
            }
        }

        public void Dec()
        {
            lock (lck)
            {
                this.count--;
            }
        }
    }
}
