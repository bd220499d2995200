using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
	/// <summary>
	/// Draws the aimed path as a textured line at a fixed depth, narrowing from StartingWidth to
	/// EndingWidth, in the available colours when the shot can be fired and in the unavailable ones
	/// otherwise. The modifiers beside it set the starting width, the available colours and the
	/// texture.
	/// </summary>
	[DisallowMultipleComponent]
	public class TexturedLineRendererTrajectoryDrawer : BaseTrajectoryDrawer
	{
		private LineRenderer mLineRenderer;

		private float mZPosition;
		private float mStartingWidth;
		private float mEndingWidth;
		private Color mStartColorAvailable = Color.white;
		private Color mEndColorAvailable = Color.white;
		private Color mStartColorUnavailable = Color.white;
		private Color mEndColorUnavailable = Color.white;

		public float ZPosition
		{
			set { mZPosition = value; }
		}

		public Material Material
		{
			set { mLineRenderer.material = value; }
		}

		/// <summary>
		/// Shown on the line's material.
		/// </summary>
		public Texture Texture
		{
			set { mLineRenderer.material.mainTexture = value; }
		}

		public float StartingWidth
		{
			set { mStartingWidth = value; }
		}

		public float EndingWidth
		{
			set { mEndingWidth = value; }
		}

		public Color StartColorAvailable
		{
			set { mStartColorAvailable = value; }
		}

		public Color EndColorAvailable
		{
			set { mEndColorAvailable = value; }
		}

		public Color StartColorUnavailable
		{
			set { mStartColorUnavailable = value; }
		}

		public Color EndColorUnavailable
		{
			set { mEndColorUnavailable = value; }
		}

		private void Awake()
		{
			mLineRenderer = gameObject.AddComponent<LineRenderer>();
			mLineRenderer.SetVertexCount(0);
		}

		/// <summary>
		/// The line is cleared when the level ends, so no path stays drawn under the results.
		/// </summary>
		public void Initialize(BallisticLevelController ballisticLevelController)
		{
			ballisticLevelController.OnEndGame += LevelControllerOnEndGame;
		}

		private void LevelControllerOnEndGame(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
		{
			Clear();
		}

		public override void Draw(Vector2[] points, bool canShoot)
		{
			mLineRenderer.SetVertexCount(points.Length);
			for (int i = 0; i < points.Length; i++)
			{
				mLineRenderer.SetPosition(i, new Vector3(points[i].x, points[i].y, mZPosition));
			}
			mLineRenderer.SetWidth(mStartingWidth, mEndingWidth);

			if (canShoot)
			{
				mLineRenderer.SetColors(mStartColorAvailable, mEndColorAvailable);
			}
			else
			{
				mLineRenderer.SetColors(mStartColorUnavailable, mEndColorUnavailable);
			}
		}

		public override void Clear()
		{
			mLineRenderer.SetVertexCount(0);
		}
	}
}
