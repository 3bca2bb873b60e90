using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A sales channel.
	/// </summary>
	public class ChannelModel
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
