/*
 * Recovers per-pixel transparency by rendering a camera twice, over black and over white, reading
 * both frames back and solving for alpha and color. capture restores the camera's clear settings
 * afterward. The file overload writes a PNG under Application.dataPath and destroys the texture.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Don't use camera render target.
/// Because in render texture, the final image may not be rendered.
/// </summary>
public class zzTransparencyCapture
{
	/// <summary>
	/// Captures the screenshot.
	/// </summary>
	/// <returns>The screenshot.</returns>
	public static Texture2D capture(Rect pRect, Camera camera)
	{
		var tCamera = camera;
		var tClearFlags = tCamera.clearFlags;
		var tBackgroundColor = tCamera.backgroundColor;

		tCamera.clearFlags = CameraClearFlags.SolidColor;
		tCamera.backgroundColor = Color.black;
		tCamera.Render();
		var tBlackBg = captureView(pRect);

		tCamera.backgroundColor = Color.white;
		tCamera.Render();
		var tWhiteBg = captureView(pRect);

		for (int x = 0; x < tWhiteBg.width; ++x)
		{
			for (int y = 0; y < tWhiteBg.height; ++y)
			{
				Color tColorWhenBlack = tBlackBg.GetPixel(x, y);
				Color tColorWhenWhite = tWhiteBg.GetPixel(x, y);

				// Pixels that read fully clear over black keep their white-background value.
				if (tColorWhenBlack != Color.clear)
				{
					tWhiteBg.SetPixel(x, y, getColor(tColorWhenBlack, tColorWhenWhite));
				}
			}
		}
		tWhiteBg.Apply();

		var tResult = tWhiteBg;

		Object.DestroyImmediate(tBlackBg);

		tCamera.backgroundColor = tBackgroundColor;
		tCamera.clearFlags = tClearFlags;

		return tResult;
	}

	public static Texture2D captureScreenshot(Camera camera)
    {
		return capture(new Rect(0, 0, Screen.width, Screen.height), camera);
	}

	public static void captureScreenshot(string pFileName, Camera camera)
    {
		// The file goes into the project's data folder, and FileMode.Create overwrites any file
		// already there.
		pFileName = Application.dataPath + "/" + pFileName;
		var texture = captureScreenshot(camera);

		try
        {
			using (var stream = new FileStream(pFileName, FileMode.Create))
            {
				var tPNGData = texture.EncodeToPNG();
				new BinaryWriter(stream).Write(tPNGData);
			}
		}
        finally
        {
			// The texture is destroyed even if writing throws.
			Object.DestroyImmediate(texture);
        }
    }

	/// <summary>
	/// Gets the final color. Solve the linear equations.
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="pColorWhenBlack">Color when black.</param>
	/// <param name="pColorWhenWhite">Color when white.</param>
	private static Color getColor(Color pColorWhenBlack, Color pColorWhenWhite)
    {
		// Alpha comes from the red channel: over black a pixel is c·a, over white c·a + 1 − a, so
		// a = 1 + black − white; e.g. black 0.3 and white 0.8 give an alpha of 0.5 and a color of
		// 0.6.
		float tAlpha = getAlpha(pColorWhenBlack.r, pColorWhenWhite.r);
		return new Color(pColorWhenBlack.r / tAlpha, pColorWhenBlack.g / tAlpha, pColorWhenBlack.b / tAlpha, tAlpha);
	}

	private static float getAlpha(float pColorWhenZero, float pColorWhenOne)
		{
		return 1f + pColorWhenZero - pColorWhenOne;
	}

	private static Texture2D captureView(Rect pRect)
    {
		// ReadPixels copies from the active render target into the new texture from its corner;
		// the rect size is cut down to whole pixels.
		var tResult = new Texture2D((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);
		tResult.ReadPixels(pRect, 0, 0, false);
		return tResult;
    }
}
