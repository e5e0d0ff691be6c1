/*
 * Keeps the owner's direction objects, creating each on demand from a script name and finding it
 * again by comparing each entry's ToString() with that name. PlayDirection reuses a match or
 * creates and initializes a new entry, then starts the given step. HandleUpdate ticks only the
 * first entry in the list.
 */
using System;
using System.Collections.Generic;

public class ObjectDirectionController
{
	public ObjectDirectionController(ObjectBase owner) { _Owner = owner; }
	public ObjectBase _Owner { get; protected set; }

	/// <summary>
	/// Stays null until the first CreateAndAddDirection and goes back to null when RemoveDirection
	/// empties it, so the lookups treat null as no directions.
	/// </summary>
	protected List<DirectionObject_Base> _DirectionList;
	
	public bool IsExistDirection(string directionName)
	{
		if (_DirectionList == null) return false;
		for (var i = 0; i < _DirectionList.Count; i++) {
			if (_DirectionList[i].ToString() == directionName) {
				return true;
			}
		}
		return false;
	}

	public DirectionObject_Base GetDirection(string directionName)
	{
		if (_DirectionList == null) return null;
		for (var i = 0; i < _DirectionList.Count; i++) {
			if (_DirectionList[i].ToString() == directionName) {
				return _DirectionList[i];
			}
		}
		return null;
	}

	public DirectionObject_Base CreateAndAddDirection(string directionScriptName)
	{
		// A name that resolves to no type returns null and leaves the list untouched.
		Type type = TypesConstants.GetType(directionScriptName);
		if (type == null) return null;

		DirectionObject_Base direction = Activator.CreateInstance(type) as DirectionObject_Base;

		if (direction != null) direction.Init(_Owner);

		if (_DirectionList == null) {
			_DirectionList = new List<DirectionObject_Base>();
		}
		_DirectionList.Add(direction);

		return direction;
	}

	public void RemoveDirection(DirectionObject_Base direction)
	{
		if (_DirectionList.Contains(direction)) _DirectionList.Remove(direction);

		if (_DirectionList.Count == 0) _DirectionList = null;
	}

	public void HandleUpdate()
	{
		if (_DirectionList == null) return;

		if (_DirectionList.Count > 0) {
			_DirectionList[0].HandleUpdate();
		}
	}

	public void PlayDirection(string directionName, int step)
	{
		DirectionObject_Base direction = null;
		// An entry is reused only if its ToString() equals the script name; each hit is found by
		// two linear scans by name.
		if (IsExistDirection(directionName)) {
			direction = GetDirection(directionName);
		} else {
			direction = CreateAndAddDirection(directionName);
		}
		if (direction != null) direction.PlayDirection(step);
	}

}
