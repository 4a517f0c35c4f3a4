using System;
using UnityEngine;

[AddComponentMenu( "FingerGestures/Toolbox/LongPress" ) ]
public class TBLongPress : TBComponent
{
	#region Message that is sent to this Game Object

	public Message message = new Message( "OnLongPress" );

	#endregion

	#region Events

	// delegate
	public event EventHandler<TBLongPress> OnLongPress;

	#endregion

	#region Internal gesture updating logic

	// internal use only
	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		// Finger index and position are stored before the event and message go out, so handlers
		// can read them from this component.
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		if( OnLongPress != null )
			OnLongPress( this );

		Send( message );

		// we're not tracking any specific fingers, so always return true by default
		return true;
	}

	#endregion
}
