using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using Alvotor.Utilities.Extensions;

namespace EltaTo.AMS.ClientTools.Agent.Video.Browser.List
{
    /// <summary>
    /// Paginated Video Categories enumeration
    /// </summary>
    public class ListVCategoryAgent : ListVideoCGPAgent<string>
	{
		/// <summary>
        /// Create an instance of this agent
		/// </summary>
        /// <param name="serverAddress">Server address</param>
        /// <param name="pageSize">Number of items per page (-1 means not paginated)</param>
        public ListVCategoryAgent(AMSServerAddress serverAddress, int pageSize)
            : base(serverAddress, pageSize)
            {
            }

        /// <summary>
        /// Worker thread handling the request
        /// </summary>
        override protected void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
        // The cast expects a Parameters argument. Anything else throws here, outside the try, and
        // BackgroundWorker hands it to the completion handler as Error.
        Parameters args = (Parameters) e.Argument;
        
        try
            {
            e.Result = null;
            List<string> allObjects = new List<string>();

            int serverTotal;
            int total = args.Count;
            int pageSize = args.PageSize;
            
            // A page size of zero or less means no paging: the whole requested count is asked for
            // in one call.
            if (pageSize <= 0)			pageSize = total;
            // With a known total, a page never asks past it. For example, page size 50 with a
            // total of 30 asks for 30.
            if ((total > 0) && (pageSize > total))     pageSize = total;
            
            int start = args.Start;

            string[] pageObjects = _proxy.ListVCategories(out serverTotal, start, pageSize, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

            // A negative count means the total is unknown. It is then the distance from the first
            // position to the server's total. For example, start 20 and serverTotal 150 give a
            // total of 130.
            if (total < 0)
                {
                // We don't have a total count, we'll have to calculate it ourselves:
                total = serverTotal - start;
                }

            // Progress is the collected count as a percentage of the total, so 40 of 130 reports
            // about 30. Each report carries only the newest page, not the running list.
            allObjects.AddRange(pageObjects);

            // Give what we got so far:
            _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<string>(serverTotal, pageObjects.ToList()));

            // Stop when the total is reached, when the server returns an empty page, or when
            // cancellation is requested. The empty-page test ends the loop even if the total is
            // larger than what the server returns.
            while (
                (allObjects.Count < total) &&
                (pageObjects.Count() > 0) &&
                (!_worker.CancellationPending)
                )
                {
                // The next page starts right after what was actually received, so a page shorter
                // than pageSize leaves no gap.
                start = args.Start + allObjects.Count;
                // The last page asks only for what is still wanted.
                pageSize = Math.Min(pageSize, total - allObjects.Count);

                pageObjects = _proxy.ListVCategories(out serverTotal, start, pageSize, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

                allObjects.AddRange(pageObjects);

                _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<string>(serverTotal, pageObjects.ToList()));
                }

            // The partial list is still stored below. With Cancel set, though, BackgroundWorker
            // throws when the completion handler reads Result, so these items only reach callers
            // through the progress reports.
            if (_worker.CancellationPending)
                {
                e.Cancel = true;
                }
            
            // serverTotal here is the value returned by the last call made.
            e.Result = new Results<string>(serverTotal, allObjects);
            }

        catch (Exception exc)
            {
            // An aborted channel counts as a cancellation, not an error. Every other exception
            // ends up as the completion Error.
            if (exc is CommunicationObjectAbortedException)
                {
                e.Cancel = true;
                }
            else
                {
                throw exc;
                }
            }

        finally
            {
            // A faulted channel cannot be closed cleanly, so it is aborted instead. Either way the
            // proxy is finished once this job ends.
            if (_proxy.State == CommunicationState.Faulted)
                {
                _proxy.Abort();
                }
            else
                {
                _proxy.Close();
                }
            }
        }
	}

    /// <summary>
    /// Paginated Video Genres enumeration
    /// </summary>
    public class ListVGenreAgent : ListVideoCGPAgent<string>
    {
        /// <summary>
        /// Create an instance of this agent
        /// </summary>
        /// <param name="serverAddress">Server address</param>
        /// <param name="pageSize">Number of items per page (-1 means not paginated)</param>
        public ListVGenreAgent(AMSServerAddress serverAddress, int pageSize)
            : base(serverAddress, pageSize)
        {
        }

        /// <summary>
        /// Worker thread handling the request
        /// </summary>
        override protected void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same paging steps as ListVCategoryAgent, with ListVGenres as the server call.
            Parameters args = (Parameters)e.Argument;

            try
            {
                e.Result = null;
                List<string> allObjects = new List<string>();

                int serverTotal;
                int total = args.Count;
                int pageSize = args.PageSize;

                if (pageSize <= 0) pageSize = total;
                if ((total > 0) && (pageSize > total)) pageSize = total;

                int start = args.Start;

                string[] pageObjects = _proxy.ListVGenres(out serverTotal, start, pageSize, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

                if (total < 0)
                {
                    // We don't have a total count, we'll have to calculate it ourselves:
                    total = serverTotal - start;
                }

                allObjects.AddRange(pageObjects);

                // Give what we got so far:
                _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<string>(serverTotal, pageObjects.ToList()));

                while (
                    (allObjects.Count < total) &&
                    (pageObjects.Count() > 0) &&
                    (!_worker.CancellationPending)
                    )
                {
                    start = args.Start + allObjects.Count;
                    // The last page asks only for what is still wanted.
                    pageSize = Math.Min(pageSize, total - allObjects.Count);

                    pageObjects = _proxy.ListVGenres(out serverTotal, start, pageSize, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

                    allObjects.AddRange(pageObjects);

                    _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<string>(serverTotal, pageObjects.ToList()));
                }

                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                }

                e.Result = new Results<string>(serverTotal, allObjects);
            }

            catch (Exception exc)
            {
                if (exc is CommunicationObjectAbortedException)
                {
                    e.Cancel = true;
                }
                else
                {
                    throw exc;
                }
            }

            finally
            {
                if (_proxy.State == CommunicationState.Faulted)
                {
                    _proxy.Abort();
                }
                else
                {
                    _proxy.Close();
                }
            }
        }
    }

    /// <summary>
    /// Paginated Video Participants enumeration
    /// </summary>
    public class ListVParticipantAgent : ListVideoCGPAgent<Participant>
	{
		/// <summary>
        /// Create an instance of this agent
		/// </summary>
        /// <param name="serverAddress">Server address</param>
        /// <param name="pageSize">Number of items per page (-1 means not paginated)</param>
        public ListVParticipantAgent(AMSServerAddress serverAddress, int pageSize)
            : base(serverAddress, pageSize)
            {
            }

        /// <summary>
        /// Worker thread handling the request
        /// </summary>
        override protected void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
        Parameters args = (Parameters) e.Argument;
        
        try
            {
            e.Result = null;
            List<Participant> allObjects = new List<Participant>();

            int serverTotal;
            int total = args.Count;
            int pageSize = args.PageSize;
            
            if (pageSize <= 0)			pageSize = total;
            if ((total > 0) && (pageSize > total))     pageSize = total;
            
            int start = args.Start;

            // The server answers with strings, and each one is wrapped in a Participant below.
            string[] pageObjects = _proxy.ListVParticipants(out serverTotal, start, pageSize, args.SearchTerms, args.ParticipantKind, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

            if (total < 0)
                {
                // We don't have a total count, we'll have to calculate it ourselves:
                total = serverTotal - start;
                }

            // The first page is wrapped twice: once for this page's progress report and once for
            // the running list. The two lists therefore hold separate Participant objects.
            List<Participant> pageParticipants = new List<Participant>();
            foreach (string name in pageObjects)	pageParticipants.Add(new Participant(name));
            foreach (string name in pageObjects)	allObjects.Add(new Participant(name));

            // Give what we got so far:
            _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<Participant>(serverTotal, pageParticipants.ToList()));

            // Now process with the next pages
            while (
                (allObjects.Count < total) &&
                (pageObjects.Count() > 0) &&
                (!_worker.CancellationPending)
                )
                {
                start = args.Start + allObjects.Count;
                // The last page asks only for what is still wanted.
                pageSize = Math.Min(pageSize, total - allObjects.Count);

                pageObjects = _proxy.ListVParticipants(out serverTotal, start, pageSize, args.SearchTerms, args.ParticipantKind, args.UserAudienceRatingFilter, args.Visible, args.SortAscending);

                // A fresh list for every page, so each progress report holds only that page's
                // items.
                pageParticipants = new List<Participant>();
                foreach (string name in pageObjects)
                    {
                    allObjects.Add(new Participant(name));
                    pageParticipants.Add(new Participant(name));
                    }

                _worker.ReportProgress((allObjects.Count * 100).SafeDivide(total, 0), new Results<Participant>(serverTotal, pageParticipants.ToList()));
                }

            if (_worker.CancellationPending)
                {
                e.Cancel = true;
                }
            
            e.Result = new Results<Participant>(serverTotal, allObjects);
            }

        catch (Exception exc)
            {
            if (exc is CommunicationObjectAbortedException)
                {
                e.Cancel = true;
                }
            else
                {
                throw exc;
                }
            }

        finally
            {
            if (_proxy.State == CommunicationState.Faulted)
                {
                _proxy.Abort();
                }
            else
                {
                _proxy.Close();
                }
            }
        }
	}
}
