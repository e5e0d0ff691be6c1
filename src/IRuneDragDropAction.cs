/*
 * Rune drag handling: begin and drop each get a rune and a bool callback.
 */
using System;
using UnityEngine;

public interface IRuneDragDropAction
{
	void DragBegin(UIRune arg1, Action<bool> arg2);

	void DragUpdate(ref Transform[] arg1);

	void DragDrop(UIRune arg1, Action<bool> arg2);
}
