using System;
using System.Collections.Concurrent;
using System.Threading;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// A caller's UI thread: agents are started on it, so their events come back on it in order,
    /// as they do in the application.
    /// </summary>
    public sealed class Ui : SynchronizationContext
    {
        private static readonly Ui _thread = new Ui();
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        private Ui()
        {
            new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (Action action in _queue.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "UI" }.Start();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        /// <summary>
        /// Runs start on the UI thread and returns what it threw.
        /// </summary>
        public static Exception Start(Action start)
        {
            Exception thrown = null;
            using (ManualResetEventSlim ran = new ManualResetEventSlim())
            {
                _thread.Post(_ =>
                {
                    try { start(); }
                    catch (Exception e) { thrown = e; }
                    finally { ran.Set(); }
                }, null);
                ran.Wait();
            }
            return thrown;
        }

        public static void Wait(ManualResetEventSlim done)
        {
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the agent did not complete");
        }
    }
}
