/*
 * Polls the name of the default multimedia playback endpoint every 100 ms on a BackgroundWorker
 * and raises AudioDeviceChanged when it differs from the last name seen. Start and Stop lock on
 * the instance. A ManualResetEvent is reset when polling starts and set when the worker routine
 * exits, so Stop can block until the loop has ended. Handlers whose target implements
 * ISynchronizeInvoke, such as a form, have the event posted to their own thread; other handlers
 * run on the polling thread.
 */
using System;
using System.ComponentModel;

namespace AudioBot
{
    class AudioDeviceWatcherWorker
    {
        public event EventHandler AudioDeviceChanged;

        private static int UpdateInterval = 100;

        private BackgroundWorker m_worker = new BackgroundWorker();

        /// <summary>
        /// Starts signalled, meaning no polling loop is running; Start resets it and the worker
        /// routine sets it on exit.
        /// </summary>
        private System.Threading.ManualResetEvent m_done = new System.Threading.ManualResetEvent(true);

        public void Start()
        {
            lock(this)
            {
                // A busy worker whose event is already set has left its loop but not yet
                // completed, so a fresh BackgroundWorker is used instead of waiting; an unset
                // event means polling is live and Start does nothing.
                if (m_worker.IsBusy)
                {
                    if (!m_done.WaitOne(0))
                    {
                        return;
                    }
                    m_worker = new BackgroundWorker();
                }
                // The handler is attached on every Start that finds the watcher idle and is
                // removed by Stop.
                m_worker.DoWork += new DoWorkEventHandler(Worker);
                m_worker.WorkerSupportsCancellation = true;
                m_done.Reset();
                // The instance is passed as the argument because the static routine needs it to
                // reach m_done and raise the event.
                m_worker.RunWorkerAsync(this);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                // CancelAsync only sets CancellationPending; the loop sees it after its current
                // sleep.
                m_worker.CancelAsync();
                
                // Waits for the worker until it leaves its loop, which takes up to one poll
                // interval.
                m_done.WaitOne(); //Wait for the background worker to cancel the operation.

                m_worker.DoWork -= new DoWorkEventHandler(Worker);
            }
        }

        private static void Worker(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            AudioDeviceWatcherWorker args = e.Argument as AudioDeviceWatcherWorker;
     
            // The event is set however the worker ends, so Stop does not wait on one that failed,
            // for example when the system has no device enumerator.
            try
            {
                MMDeviceEnumerator devEnum = new MMDeviceEnumerator();
                // An empty curDevice means no name has been read yet, so the first successful read
                // is stored without raising the event.
                string curDevice = "";
                string newDevice = "";
            
                do
                {
                    // A failed read is ignored and tried again after the next interval, keeping
                    // the loop alive.
                    try
                    {
                        newDevice = devEnum.GetDefaultAudioEndpointName(PInvoke.EDataFlow.eRender, PInvoke.ERole.eMultimedia);
                    
                        if (curDevice == "")
                        {
                            curDevice = newDevice;
                        }
                        else if (!curDevice.Equals(newDevice))
                        {
                            curDevice = newDevice;
                            if (args != null)
                            {
                                args.OnAudioDeviceChanged(new EventArgs());
                            }
                        }
                    }
                    catch (Exception) { }
                
                    System.Threading.Thread.Sleep(UpdateInterval);

                } while (!bw.CancellationPending);
            }
            finally
            {
                if (args != null)
                {
                    args.m_done.Set();
                }
            }
        }

        private void OnAudioDeviceChanged(EventArgs e)
        {
            if (AudioDeviceChanged != null)
            {
                foreach (Delegate d in AudioDeviceChanged.GetInvocationList())
                {
                    ISynchronizeInvoke syncer = d.Target as ISynchronizeInvoke;
                    if (syncer == null)
                    {
                        d.DynamicInvoke(this, e);
                    }
                    else
                    {
                        // BeginInvoke posts the call and returns without waiting, so the polling
                        // loop is not held up by the UI thread.
                        syncer.BeginInvoke(d, new object[] { this, e });
                    }
                }
            }
        }
    }
}
