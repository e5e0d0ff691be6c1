/*
 * Keeps states for an owner of type T2 under keys of type T1, with one current state and an
 * optional global state that runs beside it. ChangeState leaves the current state, records it as
 * previous, passes any arguments and enters the new one; SetNextState with ExecuteNext splits that
 * into choosing a target and switching later. Update and LateUpdate run the global state before
 * the current one, and OnMessage offers an event to the current state first and to the global
 * state only when the current one does not handle it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// StateMechine Manager 
/// </summary>
/// <typeparam name="T1">State Key Type</typeparam>
/// <typeparam name="T2">State Owner Type</typeparam>
public class StateMachine<T1,T2> where T1 : struct where T2 : class
{
	protected T1 _currentKey, _nextKey, _previousKey;
	protected object[] _nextArgs;
	
	protected State<T2> _globalState, _effectGlobalState;
	protected State<T2> _currentState, _previousState, _nextState;
	
	protected Dictionary<T1, State<T2>> _states = new Dictionary<T1, State<T2>>();
	
	public T1 _CurrentKey { get { return _currentKey; } }
	public T1 _NextKey { get { return _nextKey; } }
	public T1 _PreviousKey { get { return _previousKey; } }
	public Dictionary<T1, State<T2>> _States { get { return _states;} }
	public State<T2> _CurrentState { get { return _currentState; } }
	public State<T2> _NextState { get { return _nextState; } }
	public State<T2> _PreviousState { get { return _previousState; } }
	public State<T2> _GlobalState { get{ return _globalState; } }

	public void AddState(T1 key, State<T2> state)
	{
		if(state == null) return;
		// A duplicate key is ignored, so the first state registered under a key stays.
		if(_states.ContainsKey(key)) return;
		
		_states.Add(key, state);
	}

	public bool IsExistKey(T1 key)
	{
		if( _states.ContainsKey( key) )
		{
			return true; 
		}

		return false; 
	}

	public List<T1> GetStateKeys()
	{
		List<T1> StateKeyList = new List<T1>(); 

		StateKeyList.AddRange( _states.Keys ); 

		return StateKeyList; 
	}
	
	public State<T2> GetState(T1 key)
	{
		if(_states.ContainsKey(key) == false)
		{
			StringBuilder builder = new StringBuilder();
	
			foreach (State<T2> value in _states.Values) 
			{
				builder.Append (value.GetType ().ToString ());
				builder.Append (",");
			}
			return null;
		}

		return _states[key];
	}
	 
	public void RemoveState(T1 key)
	{
		if(_states.ContainsKey(key) == false) return;
		_states.Remove(key);
	}
	
	public void SetGlobalState( State<T2> globalState )
	{
		_globalState = globalState;

	}
	
	// nextState를 셋팅해줌
	public void SetNextState(T1 nextKey, params object[] args)
	{
		_nextKey = nextKey;
		_nextArgs = args;
		// An unregistered key still updates _nextKey, so a later ExecuteNext changes nothing and
		// _nextState keeps its old value.
		if(_states.ContainsKey(_nextKey)) _nextState = _states[_nextKey];
	}
		
	//Nextstate 를 현재 State로 만들어줌
	public void ExecuteNext()
	{
		ChangeState(_nextKey, _nextArgs);
		_nextArgs = null;
	}

	//State이상은 없는것 같고 default로 진행시  NextState는 없다
	public void ChangeState(T1 newKey, params object[] args)
	{
		// An unknown key leaves every field untouched.
		if(IsExistKey(newKey) == false)
		{
			return;
		}

		// Before the first change _currentKey is default(T1), so a state registered under that key
		// has Leave called on the first change.
		if(IsExistKey(_currentKey)) 
		{
			_states[_currentKey].Leave();
			_previousKey = _currentKey;
			_previousState = _states[_previousKey];

		}
		
		// Arguments reach the new state before Enter, and only when at least one is given.
		if(args != null && 0 < args.Length )
		{				
			_states[ newKey ].SetActionValue( args );			
		}
		
		_currentKey = newKey;
		_currentState = _states[_currentKey];
		
		_states[newKey].Enter();
	}
	
	public void Update()
	{
		if(_globalState != null) _globalState.Update();		//State가 인스턴스화 되었다면 Uptate
		
		if(_currentState != null)							//CurrentState 가 UnInstantiate 라면 넥스트 State로 만들어줌
			_currentState.Update();
		else
		{
			// With no current state, each Update tries the queued next state instead.
			ExecuteNext();
		}
}
	
	public void LateUpdate()
	{
		if(_globalState != null) _globalState.LateUpdate();
		if(_currentState != null) _currentState.LateUpdate();
	}

	public bool OnMessage(T2 sender, BaseEvent evt)
	{
		if(_currentState != null)
		{
			if(_currentState.OnMessage(sender, evt) == true) return true;
		}
		if(_globalState != null)
		{
			if(_globalState.OnMessage(sender, evt) == true) return true;
			
		}
		return false;
	}
}
