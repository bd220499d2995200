// Stand-in for 2D Toolkit's tk2dTextMesh: a text drawn with a bitmap font; it keeps what is set on
// it and measures text with a fixed glyph size.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>
	/// Advance of one glyph and height of one line, in local units at scale 1.
	/// </summary>
	internal const float GLYPH_WIDTH = 0.05F, LINE_HEIGHT = 0.08F;

	[SerializeField] private string _text = "";
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private int _maxChars = 16;
	[SerializeField] private int _wordWrapWidth;
	[SerializeField] private Vector3 _scale = Vector3.one;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public int maxChars
	{
		get { return _maxChars; }
		set { _maxChars = value; }
	}

	public int wordWrapWidth
	{
		get { return _wordWrapWidth; }
		set { _wordWrapWidth = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// Builds the mesh now; nothing is drawn here.
	/// </summary>
	public void Commit()
	{
	}

	/// <summary>
	/// Local bounds the given text would take at the current scale, its first line starting at the
	/// origin and going down.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = (str ?? "").Split('\n');
		int longestLine = 0;
		foreach (string line in lines)
		{
			longestLine = Mathf.Max(longestLine, line.Length);
		}
		Vector3 size = new Vector3(longestLine * GLYPH_WIDTH * _scale.x, lines.Length * LINE_HEIGHT * _scale.y, 0F);
		return new Bounds(new Vector3(size.x / 2F, -size.y / 2F, 0F), size);
	}
}
