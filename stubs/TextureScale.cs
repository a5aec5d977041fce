// Stand-in for the texture resize helper: Point resizes a texture in place, nearest pixel.
using UnityEngine;

public class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] old = tex.GetPixels();
        int oldWidth = tex.width, oldHeight = tex.height;
        Color[] scaled = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
            for (int x = 0; x < newWidth; x++)
                scaled[x + y * newWidth] = old[x * oldWidth / newWidth + y * oldHeight / newHeight * oldWidth];
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(scaled);
        tex.Apply(false);
    }
}
