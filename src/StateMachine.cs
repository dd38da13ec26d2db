using System;
using UnityEngine;

/// <summary>
/// The game's state machine base: one state at a time, entered and left through OnEnter / OnExit,
/// updated every frame through OnUpdate, and told of messages through OnMessage.
/// </summary>
public class StateMachine<TState, TMsg> : MonoBehaviour where TState : struct, IConvertible where TMsg : struct, IConvertible
{
	private TState	m_state;
	private bool	m_initialized;
	private float	m_enterTime;

	/// <summary>Enters the first state.</summary>
	protected void Initialize( TState state )
	{
		m_initialized = true;
		m_state = state;
		m_enterTime = Time.time;
		OnEnter( state );
	}

	/// <summary>Leaves the current state and enters the given one.</summary>
	public void SetState( TState state )
	{
		if ( m_initialized )
			OnExit( m_state );
		m_initialized = true;
		m_state = state;
		m_enterTime = Time.time;
		OnEnter( state );
	}

	public TState GetState()
	{
		return m_state;
	}

	/// <summary>Seconds since the current state was entered.</summary>
	public float GetElapsedTimeInState()
	{
		return Time.time - m_enterTime;
	}

	/// <summary>Hands a message to the current state.</summary>
	public void SendMessage( TMsg message )
	{
		OnMessage( message );
	}

	protected virtual void Update()
	{
		if ( m_initialized )
			OnUpdate();
	}

	protected virtual void OnEnter( TState state ) { }
	protected virtual void OnExit( TState state ) { }
	protected virtual void OnUpdate() { }
	protected virtual void OnMessage( TMsg message ) { }
}
