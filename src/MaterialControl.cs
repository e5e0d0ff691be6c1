/*
 * Drives shader properties on the renderer's shared material from curves. Each LateUpdate turns
 * elapsed time into progress clamped to 0..1, evaluates each lerpdata curve at it, and writes the
 * blended float or color to the property named at the same index. Start caches the renderer.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]   
[ExecuteInEditMode]
public class MaterialControl : MonoBehaviour
{
	public Renderer renderer;

    public float duration;
    public float time;

	[SerializeField]
	public System.Collections.Generic.List<string> PropertyNames;

	[SerializeField]
	public System.Collections.Generic.List<lerpdata> lerps;

	void Awake() 
	{
		if( PropertyNames == null )
		{
			PropertyNames = new System.Collections.Generic.List<string>();
		}

		if( lerps == null )
		{
			lerps = new System.Collections.Generic.List<lerpdata>();
			Debug.LogError("New Lerp");
		}

	    time = 0f;
	}

	// Use this for initialization
	void Start () 
	{
		renderer = GetComponent<Renderer>();
	}

    void LateUpdate()
    {
        // For example, time 1.5 with duration 3 gives p 0.5, and clamping holds p at 1 once time
        // passes duration.
        float p = time / duration;

        if (p < 0f)
        {
            p = 0f;
        }

        if (p > 1f)
        {
            p = 1f;
        }

		// PropertyNames and lerps are parallel lists, so lerps needs at least as many entries.
		for( int i = 0; i < PropertyNames.Count; i++ )
		{
			float curveValue = lerps[i].curve.Evaluate(p);

			switch( lerps[i].type )
			{
			case lerpdata.lerptype.Float:
				float value = Mathf.Lerp(lerps[i].from, lerps[i].to, curveValue);
				renderer.sharedMaterial.SetFloat(PropertyNames[i], value );
				break;
			case lerpdata.lerptype.Color:
				Color newcolor = Color.Lerp(lerps[i].fromcolor, lerps[i].tocolor, curveValue);
				renderer.sharedMaterial.SetColor(PropertyNames[i], newcolor );
				break;
			}

		}

        time += Time.deltaTime;
	}
}
