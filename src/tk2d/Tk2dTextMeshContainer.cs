/*
 * Wraps a tk2dTextMesh so code using ITextMesh can read and change its text, scale and character
 * limit, and estimate a string's bounds.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d
{
	/// <summary>
	/// An ITextMesh over a 2D Toolkit text mesh.
	/// </summary>
	public class Tk2dTextMeshContainer : ITextMesh
	{
		private readonly tk2dTextMesh mTextMesh;

		public Tk2dTextMeshContainer(tk2dTextMesh textMesh)
		{
			mTextMesh = textMesh;
		}

		public string Text
		{
			get { return mTextMesh.text; }
			// Commit after the assignment applies the new text to the mesh.
			set
			{
				mTextMesh.text = value;
				mTextMesh.Commit();
			}
		}

		public Vector3 Scale
		{
			get { return mTextMesh.scale; }
			set { mTextMesh.scale = value; }
		}

		public int MaxChars
		{
			get { return mTextMesh.maxChars; }
			set { mTextMesh.maxChars = value; }
		}

		public Bounds GetEstimatedMeshBoundsForString(string text)
		{
			return mTextMesh.GetEstimatedMeshBoundsForString(text);
		}
	}
}
