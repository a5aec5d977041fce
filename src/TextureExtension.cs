/*
 * Adds flood-fill methods to Texture2D that edit a copy of the pixel array and write it back with
 * SetPixels. Each uses a queue of Point seeds. A dequeued seed paints its row rightward from its
 * own column and leftward from the column before it, queueing matching pixels directly above and
 * below each painted one. FloodFillArea spreads across pixels equal to the seed's colour, while
 * the other two spread until a border colour and track painted pixels in a byte map. None calls
 * Apply, so uploading the change to the GPU is left to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class TextureExtension
{

    /// <summary>
    /// Pixel coordinate stored as two 16-bit values; the int constructor truncates, so coordinates
    /// above 32767 do not survive the conversion.
    /// </summary>
    public struct Point
    {
        public Point(short aX, short aY)
        {
            x = aX;
            y = aY;
        }

        public Point(int aX, int aY)
            : this((short)aX, (short)aY) { }
        public short x;
        public short y;
    }


    public static void FloodFillArea(this Texture2D aTex, int aX, int aY, Color aFillColor)
    {
        int w = aTex.width;
        int h = aTex.height;
        Color[] data = aTex.GetPixels();
        // GetPixels is row-major, so (x, y) sits at x + y * w; for example, (3, 2) in a 10-wide
        // texture is index 23. The seed must lie inside the texture.
        Color refCol = data[aX + aY * w];

        var queue = new Queue<Point>();
        queue.Enqueue(new Point(aX, aY));
        while (queue.Count > 0)
        {

            var p = queue.Dequeue();
            for (int x = p.x; x < w; x++)
            {
                Color col = data[x + p.y * w];
                // Ends the run at the first pixel of another colour or one already filled; if the
                // fill colour equals the seed colour, this breaks at once and nothing changes.
                if (col != refCol || col == aFillColor)
                    break;

                data[x + p.y * w] = aFillColor;

                if (p.y + 1 < h)
                {
                    // Adding w moves to row y + 1; the bound check above keeps this inside the
                    // array.
                    col = data[x + p.y * w + w];
                    if (col == refCol && col != aFillColor)
                        queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0)
                {
                    col = data[x + p.y * w - w];
                    if (col == refCol && col != aFillColor)
                        queue.Enqueue(new Point(x, p.y - 1));
                }
            }
            // Starts one column left of the seed because the rightward pass already handled the
            // seed's own column.
            for (int x = p.x - 1; x >= 0; x--)
            {
                Color col = data[x + p.y * w];
                if (col != refCol || col == aFillColor)
                    break;

                data[x + p.y * w] = aFillColor;

                if (p.y + 1 < h)
                {
                    col = data[x + p.y * w + w];
                    if (col == refCol && col != aFillColor)
                        queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0)
                {
                    col = data[x + p.y * w - w];
                    if (col == refCol && col != aFillColor)
                        queue.Enqueue(new Point(x, p.y - 1));
                }
            }

        }
        aTex.SetPixels(data);
    }

    public static void FloodFillBorder(this Texture2D aTex, int aX, int aY, Color aFillColor, Color aBorderColor)
    {
        int w = aTex.width;
        int h = aTex.height;
        Color[] data = aTex.GetPixels();
        // Marks painted pixels with 1, so a run stops at them even when the fill colour matches
        // the colour already there.
        byte[] paintMap = new byte[data.Length];
        Color borderCol = aBorderColor;

        var queue = new Queue<Point>();

        queue.Enqueue(new Point(aX, aY));
        Debug.Log(queue.Count);

        while (queue.Count > 0)
        {

            var p = queue.Dequeue();
            for (int x = p.x; x < w; x++)
            {

                // Border pixels and already painted ones end the run, so the border colour itself
                // is never overwritten.
                if (paintMap[x + p.y * w] > 0 || (data[x + p.y * w] == borderCol))
                {
                    break;
                }


                data[x + p.y * w] = aFillColor;
                paintMap[x + p.y * w] = 1;

                // Unpainted, non-border neighbours are queued, and the same pixel can be queued
                // twice; when dequeued again, the paintMap check ends its scans at once.
                if (p.y + 1 < h && paintMap[x + p.y * w + w] == 0 && (data[x + p.y * w + w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0 && paintMap[x + p.y * w - w] == 0 && (data[x + p.y * w - w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y - 1));
                }
            }
            for (int x = p.x - 1; x >= 0; x--)
            {
                if (paintMap[x + p.y * w] > 0 || (data[x + p.y * w] == borderCol))
                {
                    break;
                }

                data[x + p.y * w] = aFillColor;
                paintMap[x + p.y * w] = 1;

                if (p.y + 1 < h && paintMap[x + p.y * w + w] == 0 && (data[x + p.y * w + w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0 && paintMap[x + p.y * w - w] == 0 && (data[x + p.y * w - w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y - 1));
                }
            }

        }
        aTex.SetPixels(data);
    }


    public static void FloodFillLeavingParticularColor(this Texture2D aTex, int aX, int aY, Color aFillColor, Color aBorderColor)
    {
        int w = aTex.width;
        int h = aTex.height;
        Color[] data = aTex.GetPixels();
        byte[] paintMap = new byte[data.Length];
        Color borderCol = aBorderColor;

        var queue = new Queue<Point>();

        queue.Enqueue(new Point(aX, aY));
        Debug.Log(queue.Count);

        while (queue.Count > 0)
        {

            var p = queue.Dequeue();
            for (int x = p.x; x < w; x++)
            {
                if (paintMap[x + p.y * w] > 0 || (data[x + p.y * w] == borderCol))
                {
                    // The rightward pass skips border or painted pixels and keeps going to the
                    // row's end, so painting continues past border pixels to the right. The
                    // leftward pass still stops at the first one.
                    continue;
                }


                data[x + p.y * w] = aFillColor;
                paintMap[x + p.y * w] = 1;

                if (p.y + 1 < h && paintMap[x + p.y * w + w] == 0 && (data[x + p.y * w + w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0 && paintMap[x + p.y * w - w] == 0 && (data[x + p.y * w - w] != borderCol))
                {
                    queue.Enqueue(new Point(x, p.y - 1));
                }
            }
            for (int x = p.x - 1; x >= 0; x--)
            {
                if (paintMap[x + p.y * w] > 0 || (data[x + p.y * w] == borderCol))
                {
                    break;
                }

                data[x + p.y * w] = aFillColor;
                paintMap[x + p.y * w] = 1;

                if (p.y + 1 < h && paintMap[x + p.y * w + w] == 0 && data[x + p.y * w + w] != borderCol)
                {
                    queue.Enqueue(new Point(x, p.y + 1));
                }


                if (p.y - 1 >= 0 && paintMap[x + p.y * w - w] == 0 && data[x + p.y * w - w] != borderCol)
                {
                    queue.Enqueue(new Point(x, p.y - 1));
                }
            }

        }
        aTex.SetPixels(data);
    }

}
