/*
 * Base for hierarchical fighter states, where a root state holds a chain of sub-states.
 * EnterStates, UpdateStates and ExitStates each run the state's own hook and then recurse into its
 * sub-state. SwitchState exits the current branch. A root state then replaces the machine's
 * CurrentState, while a sub-state is placed under its super-state and entered only if that
 * super-state is the current root. _lastState records the machine's CurrentState at entry, so
 * CheckLastState can compare against it.
 */
using System;
using UnityEngine;

public abstract class PlayerBaseState
{
	protected bool _isRootState = false;
	protected PlayerStateMachine _ctx;
	protected PlayerStateFactory _factory;
	protected PlayerBaseState _currentSubState;
	protected PlayerBaseState _currentSuperState;
	protected PlayerBaseState _lastState;

	public PlayerBaseState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory)
	{
		_ctx = currentContext;
		_factory = playerStateFactory;
	}

	public bool CheckLastState(Type state)
	{

		// Compares type names only, and needs EnterStates to have run first so that _lastState is
		// set.
		if(state.Name.Equals(_lastState.GetType().Name))
		{
			return true;
		}
		return false;

	}

	public abstract void EnterState();

	public abstract void UpdateState();

	public abstract void ExitState();

	public abstract void CheckSwitchStates();

	public abstract void InitializeSubState();

	public void EnterStates()
	{
		_lastState = _ctx.CurrentState;

		EnterState();
		if (_currentSubState != null)
		{
			_currentSubState.EnterStates();
		}
	}

	public void UpdateStates()
	{
		UpdateState();
		if (_currentSubState != null)
		{
			_currentSubState.UpdateStates();
		}
	}

	public void ExitStates()
	{
		ExitState();
		if (_currentSubState != null)
		{
			_currentSubState.ExitStates();
		}
	}

	public void SwitchState(PlayerBaseState newState)
	{
		//current state exit state
		ExitStates();
		if (_isRootState)
		{
			// The new root is entered before it becomes CurrentState, so during its entry
			// _lastState picks up the outgoing state.
			newState.EnterStates();
			//switch state
			_ctx.CurrentState = newState;
		}
		else if (_currentSuperState != null)
		{
			_currentSuperState.SetSubState(newState);
			if(_currentSuperState.Equals(_ctx.CurrentState))
			{
				newState.EnterStates();
			}
		}
	}

	protected void SetSuperState(PlayerBaseState newSuperState)
	{
		_currentSuperState = newSuperState;
	}

	protected void SetSubState(PlayerBaseState newSubState)
	{
		_currentSubState = newSubState;
		_currentSubState.SetSuperState(this);
	}
}
