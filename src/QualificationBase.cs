/*
 * Base for a single completion condition. Init clears _IsComplete and starts a coroutine that
 * calls CheckQualification at the end of every frame until Complete sets the flag. Subclasses
 * override CheckQualification to test their condition and call Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class QualificationBase : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////
    // Using property
    ////////////////////////////////////////////////////////////////////////////
    public bool _IsComplete { get; protected set; }

    ////////////////////////////////////////////////////////////////////////////
    // Initalize
    ////////////////////////////////////////////////////////////////////////////
    protected void AddQualificationController()
    {
        // Adds the controller only in edit mode, and only if the object lacks one.
        if (Application.isPlaying)
            return;
        
        if (gameObject.GetComponent<QualificationController>() == null)
        {
            gameObject.AddComponent<QualificationController>();
        }
    }
    
    protected virtual void UpdateChildInEditor()
    {
    }

    public void Init()
    {
        _IsComplete = false;
        StartCoroutine(HandleUpdate());
    }

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    IEnumerator HandleUpdate()
    {
        // A Complete call made inside the check ends the loop before the next frame.
        while (!_IsComplete)
        {
            CheckQualification();
            yield return new WaitForEndOfFrame();
        }
    }

    protected virtual void CheckQualification()
    {
        // Without an override, this logs an error every frame until something calls Complete.
        Debug.LogError("must override" + gameObject.name);
    }

    public void Complete()
    {
        _IsComplete = true;
    }

    public virtual string GetQualificationInfo()
    {
        return string.Empty;
    }
}
