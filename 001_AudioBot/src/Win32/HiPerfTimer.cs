/*
 * Measures elapsed time in seconds with the Windows performance counter. The constructor reads the
 * counter frequency; Start and Stop each take a counter reading.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;

namespace Win32
{
    internal class HiPerfTimer
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

        private long startTime, stopTime;
        private long freq;

        public HiPerfTimer()
        {
            startTime = 0;
            stopTime = 0;

            // Throws a Win32Exception built from the last Win32 error when the frequency cannot be
            // read.
            if (QueryPerformanceFrequency(out freq) == false)
            {
                // high-performance counter not supported
                throw new Win32Exception();
            }
        }

        public void Start()
        {
            // lets do the waiting threads there work
            Thread.Sleep(0);

            QueryPerformanceCounter(out startTime);
        }

        public void Stop()
        {
            QueryPerformanceCounter(out stopTime);
        }

        public double Duration
        {
            get
            {
                // The tick difference divided by ticks per second: with a frequency of 10,000,000
                // and a difference of 25,000,000 the result is 2.5 seconds; it is 0 before Start
                // and Stop are called.
                return (stopTime - startTime) / (double) freq;
            }
        }
    }
}
