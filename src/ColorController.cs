using UnityEngine;

public class ColorController : MonoBehaviour 
{


    private SpriteRoot sprite;
	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRoot>();
	}
	
	// Update is called once per frame
	void Update () {

        // The sprite's own colour is applied again every frame, which undoes colour changes made
        // by anything else during the frame.
        if (sprite != null)
            sprite.SetColor(sprite.Color);
	}
}
