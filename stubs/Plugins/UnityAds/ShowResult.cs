// Stand-in for the Unity Ads SDK: how a shown video ended.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
