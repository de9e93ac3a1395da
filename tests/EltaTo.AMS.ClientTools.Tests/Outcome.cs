/*
 * Runs one video-editing agent request to completion and records how it ended, and builds JPEG
 * bytes for tests. Each Of overload builds a new agent on the TestServer's address. It hooks
 * OnComplete to copy the completion values into a fresh Outcome and set an event. It then runs the
 * caller's start action on the Ui thread and blocks in Ui.Wait until that event is set. The CGP
 * overload's completion carries no result, so its Result stays null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using EltaTo.AMS.ClientTools.Agent.Video.Editor;
using EltaTo.Media.Generic;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// How an editing agent completed.
    /// </summary>
    public class Outcome
    {
        public bool Cancelled;
        public Exception Error;
        public object Result;

        public static Outcome Of<T>(TestServer server, Action<EditVideoAgent<T>> start) where T : MediaItem
        {
            EditVideoAgent<T> agent = new EditVideoAgent<T>(server.Address);
            Outcome outcome = new Outcome();
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Hooked before start runs, so a completion raised during start still sets done.
            agent.OnComplete += (cancelled, error, result) => { outcome.Cancelled = cancelled; outcome.Error = error; outcome.Result = result; done.Set(); };
            Assert.Null(Ui.Start(() => start(agent)));
            Ui.Wait(done);
            return outcome;
        }

        public static Outcome Of(TestServer server, Action<EditVideoCGPAgent> start)
        {
            EditVideoCGPAgent agent = new EditVideoCGPAgent(server.Address);
            Outcome outcome = new Outcome();
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnComplete += (cancelled, error) => { outcome.Cancelled = cancelled; outcome.Error = error; done.Set(); };
            Assert.Null(Ui.Start(() => start(agent)));
            Ui.Wait(done);
            return outcome;
        }

        /// <summary>
        /// A small JPEG of the given size.
        /// </summary>
        public static byte[] Jpeg(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                // The Graphics is disposed first, so all drawing on the bitmap is finished before
                // it is encoded.
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
