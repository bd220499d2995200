// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: one frame of a clip, with its sprite and an
// optional event.
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	/// <summary>
	/// A frame with event info raises the animator's AnimationEventTriggered when it is reached.
	/// </summary>
	public string eventInfo = "";
	public float eventFloat;
	public int eventInt;
}
