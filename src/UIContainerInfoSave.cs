/*
 * Empty base type; subclasses override the virtual Show to display themselves.
 */
using UnityEngine;

public class UIContainerInfoSave
{
    public virtual void Show() { }
}
