// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection, used by the game as a
// type only (its texture loader hands collections around).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
