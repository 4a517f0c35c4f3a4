/*
 * Raises a tap for a toolbox component, reporting the finger through the OnTap event and then the
 * OnTap message.
 */
using System;
using UnityEngine;

[AddComponentMenu( "FingerGestures/Toolbox/Tap" ) ]
public class TBTap : TBComponent
{
	#region Public Properties

	public int tapCount = 1;

	#endregion

	public Message message = new Message( "OnTap" );

	#region Events

	// delegate
	public event EventHandler<TBTap> OnTap;

	#endregion

	public bool RaiseTap( int fingerIndex, Vector2 fingerPos, int tapCount )
	{
		// Taps of another count are refused with false, so a component set to 2 ignores single
		// taps.
		if( tapCount != this.tapCount )
			return false;

		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		if( OnTap != null )
			OnTap( this );

		Send( message );

		return true;
	}

}
