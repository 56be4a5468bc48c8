using com.cytanor.InputManager;
using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// Moves a GUITexture's pixel inset each frame to follow two input axes.
	/// </summary>
	public class GInputGuiTexture : MonoBehaviour
	{
		public GUITexture guiTexture;

		public string axisXName = "Horizontal";

		public float axisXMultiplier = 16f;

		public string axisYName = "Vertical";

		public float axisYMultiplier = 16f;

		public bool clamp = true;

		private Rect pixelInset;

		private void Start()
		{
			if (this.guiTexture == null)
			{
				this.guiTexture = (GUITexture)base.gameObject.GetComponent("GUITexture");
			}
		}

		private void Update()
		{
			if (this.guiTexture != null)
			{
				this.pixelInset = this.guiTexture.pixelInset;
				float axis;
				// An axis that GetAxis cannot read counts as 0, so the graphic rests at its centre
				// offset.
				try
				{
					axis = GInput.GetAxis(this.axisXName);
				}
				catch
				{
					axis = 0f;
				}
				float axis2;
				try
				{
					axis2 = GInput.GetAxis(this.axisYName);
				}
				catch
				{
					axis2 = 0f;
				}
				if (this.clamp)
				{
					if (axis < -1f)
					{
						axis = -1f;
					}
					if (axis > 1f)
					{
						axis = 1f;
					}
					if (axis2 < -1f)
					{
						axis2 = -1f;
					}
					if (axis2 > 1f)
					{
						axis2 = 1f;
					}
				}
				// With multiplier 16, an axis of 1 gives -48, 0 gives -64 and -1 gives -80. Floor
				// snaps the result to whole pixels.
				axis = -64f + this.axisXMultiplier * axis;
				axis2 = -64f + this.axisYMultiplier * axis2;
				this.pixelInset.x = Mathf.Floor(axis);
				this.pixelInset.y = Mathf.Floor(axis2);
				this.guiTexture.pixelInset = this.pixelInset;
			}
		}
	}
}
