/*
 * Holds the ordered list of titles that the import agent reads by index and counts, and sums their
 * source sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.AMS.ClientTools.Agent.Video.Import;

namespace EltaTo.AMS.ClientTools.Agent.Video.ImportEx
{
	public class ImportJob
	{
		// Internals
		private List<ImportInformation> _files = new List<ImportInformation>();
		public List<ImportInformation> Files { get { return _files; } }

		public long LengthInBytes
		{
			get 
			{
				long totalLengthInBytes = 0;
				// Every item must have a SourceInfo here, and an empty job gives 0.
				foreach (ImportInformation file in Files)
					totalLengthInBytes += file.SourceInfo.LengthInBytes;
				return totalLengthInBytes;
			}
		}

		public void Clear() { Files.Clear(); }
		public int Count { get { return Files.Count(); } }
	}
}
