/*
 * Lists four import source kinds: None, Disc, Image and File.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Storage;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
	public enum SourceType
	{
		None,
		Disc,
		Image,
		File
	}
}
