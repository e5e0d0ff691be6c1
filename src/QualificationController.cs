/*
 * Combines the conditions on one GameObject into a single result. Init stores a callback, collects
 * the QualificationBase components on the same object, starts each one and begins polling. While
 * field play is running or the scene is the daily dungeon, each poll counts completed conditions.
 * It completes when all are done (_isAllClear) or when any one is. Completion sets _IsComplete,
 * runs the callback, then destroys the conditions and this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class QualificationController : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////
    // Using property
    ////////////////////////////////////////////////////////////////////////////
    public bool _IsComplete { get; protected set; }

    ////////////////////////////////////////////////////////////////////////////
    // Using attribute
    ////////////////////////////////////////////////////////////////////////////
    public float _completeWaitTime = 0f;

    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    protected System.Action CompleteAfterEvent = null;

    ////////////////////////////////////////////////////////////////////////////
    // Local field variable
    ////////////////////////////////////////////////////////////////////////////
    private List<QualificationBase> _qualificationList = new List<QualificationBase>();
    /// <summary>
    /// True needs every remaining condition to be complete; false completes on the first one.
    /// </summary>
    public bool _isAllClear = true;

    ////////////////////////////////////////////////////////////////////////////
    // Initalize
    ////////////////////////////////////////////////////////////////////////////
    public void Init(System.Action completeAfterEvent)
    {
        CompleteAfterEvent = completeAfterEvent;

        // Only components on this GameObject are found, not those on children.
        QualificationBase[] qualifications = gameObject.GetComponents<QualificationBase>();
        for (int i = 0; i < qualifications.Length; i++)
        {
            _qualificationList.Add(qualifications[i]);
        }

        for (int i = _qualificationList.Count - 1; i >= 0; i--)
        {
            if (_qualificationList[i] != null)
            {
                _qualificationList[i].Init();
            }
            
        }
        StartCoroutine(CheckQualification());
    }

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    protected IEnumerator CheckQualification()
    {
        // Waits for one frame end before the first poll.
        yield return new WaitForEndOfFrame();

        while (!_IsComplete)
        {
            // Outside these states the poll is skipped, but the loop keeps waiting.
            if (SingletonGameObjectBase<FieldPlayManager>.Instance.IsPlaying() ||
                SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon)
            {
                int completeCount = 0;

                for (int i = _qualificationList.Count - 1; i >= 0; i--)
                {
                    if (_qualificationList[i] != null)
                    {
                        completeCount = (_qualificationList[i]._IsComplete) ? completeCount + 1 : completeCount;
                    }
                    else
                    {
                        // Destroyed conditions are dropped and no longer count toward the total.
                        // For example, three conditions with one destroyed and two complete
                        // satisfy the all-clear rule.
                        _qualificationList.RemoveAt(i);
                    }
                }

                if (_isAllClear)
                {
                    // An empty list also passes, because 0 equals 0.
                    if (completeCount == _qualificationList.Count)
                    {
                        Complete();
                    }
                }
                else
                {
                    if (completeCount > 0)
                    {
                        Complete();
                    }
                }
            }
            
            yield return new WaitForEndOfFrame();
        }
    }

    protected void Complete()
    {
        // The flag is set first so the polling loop stops after this frame.
        _IsComplete = true;

        if (CompleteAfterEvent != null)
        {
            CompleteAfterEvent();
        }

        // Conditions are destroyed only after the callback has run.
        QualificationDestroy();
    }

    public string GetQualificationInfos()
    {
        StringBuilder builder = new StringBuilder();

        // Skips null entries and puts each condition's text on its own line.
        var enumerator = _qualificationList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current != null)
            {
                builder.Append(enumerator.Current.GetQualificationInfo());
                builder.Append("\n");
            }
        }

        return builder.ToString();
    }

    public void QualificationDestroy()
    {
        //먼저 지워준다
        for (int i = _qualificationList.Count - 1; i >= 0; i--)
        {
            if (_qualificationList[i] != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_qualificationList[i], 0f);
            }
        }

        // The controller itself is destroyed last, after its conditions.
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0f);

    }
}
