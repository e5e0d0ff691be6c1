/*
 * Builds a focus screen around a set of UI transforms. Each serialized parameter list contributes
 * its first Component, optionally narrowed to a child by the path at the same index. The collected
 * transforms are passed to UIFocusScreen.Create together with the depth, alpha range, fade time
 * and input-block flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTriggerAction_FocusUI : QuestTriggerActionBase
{
    [SerializeField]
    protected float _zPosition;

    [SerializeField]
    protected float _startAlpha;

    [SerializeField]
    protected float _endAlpha;

    [SerializeField]
    protected float _fadeTime;

    [SerializeField]
    QuestTriggerParameters[] _targets;

    [SerializeField]
    bool _isInputBlock;

    /// <summary>
    /// Paths pair with _targets by index. The array may be shorter than _targets, and a missing or
    /// empty entry means the target itself is used.
    /// </summary>
    [SerializeField]
    string[] _paths = new string[1];

    protected override void TriggerActionProccess()
    {
        if (_targets == null)
        {
            return;
        }

        Component target = null;
        Transform component = null;

        List<Transform> components = new List<Transform>();

        // Entries that are null, are not Components, or whose path finds no child are skipped, so
        // the result can be shorter than _targets. For example, three targets where the second
        // yields no Component give two transforms. If every entry is skipped, the screen is still
        // created with an empty array.
        for (int i = 0; i < _targets.Length; ++i)
        {
            target = null;
            component = null;

            if (_targets[i] != null)
            {
                target = _targets[i].GetFirstParameter() as Component;

                if (target != null)
                {
                    if (_paths != null && i < _paths.Length && !string.IsNullOrEmpty(_paths[i]))
                    {
                        component = GameUtil.FindChildByPath(target.transform, _paths[i]);
                    }
                    else
                    {
                        component = target.transform; 
                    }
                }
            }

            if (component != null)
            {
                components.Add(component);
            }
        }

        UIFocusScreen.Create(components.ToArray(), _zPosition, _startAlpha, _endAlpha, _fadeTime, _isInputBlock);
    }
}
