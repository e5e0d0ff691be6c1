/*
 * Fades a prop out while a trigger tagged BuildingArea overlaps it, and fades it back in on exit.
 * Fading out swaps every material to a ghost shader and records each material's original shader. A
 * SmoothCalculator moves the _Color alpha from its current value toward 0.2 or 1, and after a full
 * fade-in the original shaders and opaque white are restored. Both fade coroutines are started by
 * name, so each direction can stop the other mid-fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropTransparentController : MonoBehaviour
{
    #region Transparent Member

    private SmoothCalculator _smoothCalcucator = null;

    private Shader _alphaShader;
    private Shader _twoSideAlphaShader;
    private Dictionary<Material, Shader> _oriShaderList = new Dictionary<Material, Shader>();

    #endregion

    #region Unity Event

    private void Awake()
    {
        // Starts at alpha 1, fully visible, so the first fade-out begins from opaque.
        _smoothCalcucator = new SmoothCalculator();
        _smoothCalcucator.SetCurrentValue(1f);
    }

    private void OnTriggerEnter(Collider col)
    {
        // A collider without an attached Rigidbody is looked up on its own GameObject.
        switch (GameUtil.GetBodyObject(col).tag)
        {
            case "BuildingArea":
                Invislble();
                break;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        switch (GameUtil.GetBodyObject(col).tag)
        {
            case "BuildingArea":
                Visible();
                break;
        }
    }

    #endregion

    #region Public Method

    public void Visible()
    {
        // A string-based StopCoroutine only stops coroutines started with the string overload, so
        // both fade directions must be started by name.
        StopCoroutine("InvisibleProccess");
        StartCoroutine("VisibleProccess");
    }

    public void Invislble()
    {
        StopCoroutine("VisibleProccess");
        StartCoroutine("InvisibleProccess");
    }

    #endregion

    #region Private Method

    private IEnumerator InvisibleProccess()
    {
        SetGhostShaders();

        // Starting from the current value means a fade reversed midway continues from the present
        // alpha without a jump.
        _smoothCalcucator.Init(_smoothCalcucator.currentValue, 0.2f, 1f);
        while (TransprentProccess() == false)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator VisibleProccess()
    {
        _smoothCalcucator.Init(_smoothCalcucator.currentValue, 1f, 1f);
        while (TransprentProccess() == false)
        {
            yield return new WaitForEndOfFrame();
        }
        
        // Original shaders are restored only after a complete fade-in. If Invislble interrupts
        // first, the ghost shaders stay in place.
        SetOriShader();
    }

    private bool TransprentProccess()
    {
        if (_smoothCalcucator.finishSmooth == true)
        {
            return true;
        }

        _smoothCalcucator.Update(Time.deltaTime * 3f, 0.05f);
        // Only materials recorded in _oriShaderList are tinted, and the RGB channels stay white.
        foreach (var item in _oriShaderList)
        {
            item.Key.SetColor("_Color", new Color(1f, 1f, 1f, _smoothCalcucator.currentValue));
        }
        
        return false;
    }

    public void SetGhostShaders()
    {
        // GetComponentsInChildren also returns this object's own renderer, so that renderer is
        // visited twice; the ContainsKey check keeps one entry per material.
        SetGhostShader(this.renderer);

        Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            SetGhostShader(renderers[i]);
        }
    }
    protected void SetGhostShader(Renderer re)
    {
        if (re == null)
        {
            return;
        }

        // Objects whose name contains "shadow" keep their original shader and are never faded.
        if (re.gameObject.name.Contains("shadow") == true)
        {
            return;
        }
        
        // Each ghost shader is looked up by name once and cached for later calls.
        if (_alphaShader == null)
        {
            _alphaShader = Shader.Find("BRARANO/Building/PropGhost");
        }

        if (_twoSideAlphaShader == null)
        {
            _twoSideAlphaShader = Shader.Find("BRARANO/Building/PropTwoSideGhost");
        }

        if (re.materials != null)
        {
            for (int index = 0; index < re.materials.Length; index++)
            {
                // The original shader is stored only on the first visit, so a repeated fade-out
                // does not record the ghost shader as the original.
                if (!(_oriShaderList.ContainsKey(re.materials[index])))
                {
                    _oriShaderList.Add(re.materials[index], re.materials[index].shader);
                }

                // The two-sided texture shader is mapped to the two-sided ghost shader; every
                // other shader gets the single-sided ghost shader.
                if (re.materials[index].shader.name == "BRARANO/Unlit/TextureTwoSide")
                {
                    re.materials[index].shader = _twoSideAlphaShader;
                }
                else
                {
                    re.materials[index].shader = _alphaShader;
                }
            }
        }
    }

    private void SetOriShader()
    {
        // Entries are kept after restoring, so later fades reuse the same recorded shaders.
        foreach (var item in _oriShaderList)
        {
            item.Key.shader = _oriShaderList[item.Key];
            item.Key.SetColor("_Color", new Color(1f,1f,1f,1f));
        }
    }

    #endregion
}
