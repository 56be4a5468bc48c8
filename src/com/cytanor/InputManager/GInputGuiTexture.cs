/*
 * Each frame, reads two GInput axes by name and moves the GUITexture's pixel inset, so the texture
 * follows the axes. GInputGuiSetup can set the axis names.
 */
using UnityEngine;

namespace com.cytanor.InputManager
{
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
				// Falls back to a GUITexture on the same object; without one, Update does nothing.
				this.guiTexture = (GUITexture)base.gameObject.GetComponent("GUITexture");
			}
		}

		private void Update()
		{
			if (this.guiTexture != null)
			{
				this.pixelInset = this.guiTexture.pixelInset;
				float axisX;
				// Any exception from the lookup is treated as a centred axis of 0.
				try
				{
					axisX = GInput.GetAxis(this.axisXName);
				}
				catch
				{
					axisX = 0f;
				}
				float axisY;
				try
				{
					axisY = GInput.GetAxis(this.axisYName);
				}
				catch
				{
					axisY = 0f;
				}
				if (this.clamp)
				{
					if (axisX < -1f)
					{
						axisX = -1f;
					}
					if (axisX > 1f)
					{
						axisX = 1f;
					}
					if (axisY < -1f)
					{
						axisY = -1f;
					}
					if (axisY > 1f)
					{
						axisY = 1f;
					}
				}
				// Example: axis 1 with multiplier 16 gives -48, axis 0 gives -64; the result is
				// floored to whole pixels, and the inset's width and height stay as they were.
				axisX = -64f + this.axisXMultiplier * axisX;
				axisY = -64f + this.axisYMultiplier * axisY;
				this.pixelInset.x = Mathf.Floor(axisX);
				this.pixelInset.y = Mathf.Floor(axisY);
				this.guiTexture.pixelInset = this.pixelInset;
			}
		}
	}
}
