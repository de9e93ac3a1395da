/*
 * Records when a request started and when it stopped; Delta is the span between the two.
 */
using System;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import.Worker
{
	public class RequestResult
    {
        private DateTime _start;
        public DateTime Start
        {
            get { return this._start; }
        }
        private DateTime _stop;
        public DateTime Stop
        {
            get { return this._stop; }
        }
        public RequestResult(DateTime start, DateTime stop)
        {
            this._start = start;
            this._stop = stop;
        }
        /// <summary>
        /// Example: a Start of 10:00:00 and a Stop of 10:00:05 give five seconds. A Stop earlier
        /// than Start gives a negative span.
        /// </summary>
        public TimeSpan Delta
        {
            get { return this.Stop - this.Start; }
        }
    }
}
