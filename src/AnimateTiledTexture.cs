using UnityEngine;
using System.Collections;

internal class AnimateTiledTexture : MonoBehaviour
{
    private int index = 0;
    public int columns = 2;
    public int rows = 2;
    public float framesPerSecond = 10f;
    
    
    void Start()
    {
        // The coroutine's first frame runs here, before the texture scale is set below.
        StartCoroutine(updateTiling());
        //set the tile size of the texture (in UV units), based on the rows and columns
        Vector2 size = new Vector2(1f / columns,1f / rows);
        renderer.sharedMaterial.SetTextureScale ("_MainTex", size);
    }   
    
    private IEnumerator updateTiling()
    {
        while (true) 
        {
            // The index is incremented before use, so frame 0 appears only after a full cycle.
            index++;
            if (index >= rows * columns) 
            {
                index = 0;
            }

            //split into horizontal and vertical index
            Vector2 offset = new Vector2((float)index / columns - index / columns, //x index
                                         (float)(index / columns) / rows);         //y index

            //set the current frame
            renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);

            yield return new WaitForSeconds(1f / framesPerSecond);
        }
    }
    
}
