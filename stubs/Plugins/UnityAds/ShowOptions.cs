// Stand-in for the Unity Ads SDK: the options of one Show call.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}
}
