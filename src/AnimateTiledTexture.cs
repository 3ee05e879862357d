/*
 * Cycles the material's main texture through a grid of tiles. Start sizes one tile and starts a
 * coroutine that moves the offset to the next tile at framesPerSecond, wrapping after rows*columns
 * frames.
 */
using UnityEngine;
using System.Collections;

class AnimateTiledTexture : MonoBehaviour
{
    int index = 0;

    public int columns = 2;
    public int rows = 2;

    public int tileColumn = 1;
    public int tileRow = 1;

    public float framesPerSecond = 10f;

    void Start()
    {
        StartCoroutine(updateTiling());
        // With columns 4, rows 2 and one-tile spans, the scale is (0.25, 0.5); larger tileColumn
        // or tileRow values widen the window.
        Vector2 scale = new Vector2(1f / columns * tileColumn, 1f / rows * tileRow);
        renderer.sharedMaterial.SetTextureScale("_MainTex", scale);
    }

    IEnumerator updateTiling()
    {
        while (true)
        {
            index++;

            if (index >= rows * columns)
                index = 0;

            // Calculate offset
            Vector2 offset = new Vector2((float)index / columns - (index / columns),
                                         (float)(index / columns) / rows);

            renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);

            yield return new WaitForSeconds(1f / framesPerSecond);
        }
    }
}
