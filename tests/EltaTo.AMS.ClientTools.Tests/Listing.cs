/*
 * Helpers that run a list agent on the UI thread and record everything it reports until it
 * completes. Each progress event adds a percent and that report's items. The completion event
 * stores the final items, total, cancel flag and error, then releases the waiting test thread.
 * Listing passes the filters straight to ListVideoCGPAgent's Start. VideoListing lets the caller
 * make the Start call itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EltaTo.AMS.ClientTools.Agent.Video.Browser.List;
using EltaTo.Media.Generic;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// What a list agent reported: each progress report and the completion.
    /// </summary>
    public class Listing<T>
    {
        public List<int> Percents = new List<int>();
        public List<List<T>> Pages = new List<List<T>>();
        /// <summary>
        /// Items stays null and Total stays -1 until the completion event sets them.
        /// </summary>
        public List<T> Items;
        public int Total = -1;
        public bool Cancelled;
        public Exception Error;

        public static Listing<T> Of(ListVideoCGPAgent<T> agent, int start, int count, ParticipantKind kind = ParticipantKind.Null, string[] searchTerms = null, AudienceRating filter = AudienceRating.None, bool? visible = null, bool ascending = true)
        {
            Listing<T> listing = new Listing<T>();
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnProgress += (sender, percent, items, total) => { listing.Percents.Add(percent); listing.Pages.Add(items); };
            agent.OnComplete += (sender, items, total, cancelled, error) => { listing.Items = items; listing.Total = total; listing.Cancelled = cancelled; listing.Error = error; done.Set(); };
            // The arguments are passed in Start's own order, which differs from the order of this
            // method's parameters.
            Ui.Start(() => agent.Start(start, count, searchTerms, kind, filter, visible, ascending));
            Ui.Wait(done);
            return listing;
        }
    }

    /// <summary>
    /// VideoListing is for agents whose items are media items.
    /// </summary>
    public class VideoListing<T> : Listing<T> where T : MediaItem
    {
        /// <summary>
        /// Runs start (a call of the agent's Start) on the UI thread and waits for completion.
        /// </summary>
        public static VideoListing<T> Of(ListVideoAgent<T> agent, Action<ListVideoAgent<T>> start)
        {
            VideoListing<T> listing = new VideoListing<T>();
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnProgress += (sender, percent, items, total) => { listing.Percents.Add(percent); listing.Pages.Add(items); };
            // The selection argument of completion is not recorded.
            agent.OnComplete += (sender, items, total, cancelled, error, selection) => { listing.Items = items; listing.Total = total; listing.Cancelled = cancelled; listing.Error = error; done.Set(); };
            Ui.Start(() => start(agent));
            Ui.Wait(done);
            return listing;
        }
    }
}
