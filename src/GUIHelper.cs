using UnityEngine;

public static class GUIHelper
{
	/// <summary>
	/// Draws the outline of a circle into the texture; the caller applies it.
	/// </summary>
	public static void DrawCircle(Texture2D aTexture, int aCenterX, int aCenterY, int aRadius, Color aColor)
	{
		// Midpoint circle: one octant computed, mirrored into the other seven.
		int x = aRadius, y = 0, error = 1 - aRadius;
		while (x >= y)
		{
			aTexture.SetPixel(aCenterX + x, aCenterY + y, aColor);
			aTexture.SetPixel(aCenterX + y, aCenterY + x, aColor);
			aTexture.SetPixel(aCenterX - y, aCenterY + x, aColor);
			aTexture.SetPixel(aCenterX - x, aCenterY + y, aColor);
			aTexture.SetPixel(aCenterX - x, aCenterY - y, aColor);
			aTexture.SetPixel(aCenterX - y, aCenterY - x, aColor);
			aTexture.SetPixel(aCenterX + y, aCenterY - x, aColor);
			aTexture.SetPixel(aCenterX + x, aCenterY - y, aColor);
			y++;
			if (error < 0)
			{
				error += 2 * y + 1;
			}
			else
			{
				x--;
				error += 2 * (y - x) + 1;
			}
		}
	}

	/// <summary>
	/// Draws a line on the GUI, in OnGUI only.
	/// </summary>
	public static void DrawLine(Vector2 aStart, Vector2 anEnd, Color aColor, float aWidth)
	{
		Texture2D pixel = new Texture2D(1, 1);
		pixel.SetPixel(0, 0, aColor);
		pixel.Apply();
		float length = (anEnd - aStart).magnitude;
		GUI.DrawTexture(new Rect(aStart.x, aStart.y, length, aWidth), pixel);
	}
}
