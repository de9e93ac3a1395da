/*
 * Lists three transfer modes: Copy, Move and Leave. Copy, the first member, is the default value.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Storage;

namespace EltaTo.AMS.ClientTools.Agent.Video.ImportEx
{
	public enum MediaTransferMode
	{
		Copy,
		Move,
		Leave
	}
}
