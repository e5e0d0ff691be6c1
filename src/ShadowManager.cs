/*
 * Builds blob shadows as child objects that share one plane mesh and one texture per key, and
 * removes them by name. The mesh is loaded once on first use, and textures are cached by their
 * path key, so later shadows share the same asset objects. Each shadow gets its own material
 * instance from the shader named in _defaultShaderName.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowManager : SingletonBase<ShadowManager>
{
	// ---------------------------------------------------------------------------------------------
	Mesh _cacheMesh;
	string _defaultShaderName = "BRARANO/Private/Shadow/Shadow";
	int _planePath = 4000;

	Dictionary<int, Texture> _cacheTextures = new Dictionary<int, Texture>();
	// ---------------------------------------------------------------------------------------------

	public GameObject CreateShadow(GameObject parentGameObject, float scale = 1f, float height = 0f, int shadowTexturePathKey = Constants.ShadowType.Default)
	{
		GameObject shadow = new GameObject("Shadow");
		MeshFilter meshFilter	= shadow.AddComponent<MeshFilter>();

		if (_cacheMesh == null)
		{
			_cacheMesh = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_planePath, null, false) as Mesh;
		}

		meshFilter.mesh			= _cacheMesh;

		MeshRenderer meshRenderer = shadow.AddComponent<MeshRenderer>();
		meshRenderer.castShadows		= false;
		meshRenderer.receiveShadows		= false;

		string useShadowShader = _defaultShaderName;
		Shader shadowShader = Shader.Find(useShadowShader);

		// When the shader is missing, the shadow stays unparented with only its mesh and renderer.
		if (shadowShader != null)
		{
			meshRenderer.material = new Material(shadowShader);
			
			Material material = meshRenderer.material;
			// Alpha 0 in _Color: how it shows depends on the shadow shader.
			material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));

			if (!_cacheTextures.ContainsKey(shadowTexturePathKey))
			{
				material.mainTexture = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(shadowTexturePathKey, null, false) as Texture;
				_cacheTextures.Add(shadowTexturePathKey, material.mainTexture);
			}
			else
			{
				material.mainTexture = _cacheTextures[shadowTexturePathKey];
			}

			shadow.transform.parent = parentGameObject.transform;
			// Scale is given in hundredths: scale 100 gives a local scale of 1 on x and z.
			shadow.transform.localScale = new Vector3(scale * 0.01f, 1f, scale * 0.01f);
			// A height of 0 still lifts the shadow by 0.00001; height 50 gives 0.5.
			shadow.transform.localPosition = new Vector3(0, height == 0? 0.00001f : height * 0.01f, 0);
			shadow.transform.localRotation = parentGameObject.transform.localRotation;		
		}

		return shadow;
	}

	public void RemoveShadow(GameObject parentGameObject)
	{
		// Matches any object named "Shadow" anywhere under the root, including the root itself,
		// and destroys it through ResourceManager.DestroyObject.
		if (parentGameObject.name == "Shadow")
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(parentGameObject);
		}

		for (int i = 0; i < parentGameObject.transform.childCount; i++)
		{
			RemoveShadow(parentGameObject.transform.GetChild(i).gameObject);
		}
	}
}
