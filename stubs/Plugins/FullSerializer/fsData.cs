// Stand-in for the FullSerializer plugin's fsData (a serialized value; no member is used).
namespace FullSerializer
{
	public sealed class fsData
	{
	}
}
