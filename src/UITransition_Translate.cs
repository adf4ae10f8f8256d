/*
 * Slides its object horizontally into place when it is enabled (if b_automated) or when BringIn is
 * called, and slides it out again on Dismiss, after which the object deactivates itself. Update
 * runs a small state machine (Off, BringIn, On, Dismiss) driven by the time since the last BringIn
 * or Dismiss. With LeftToRight the object starts one screen width to the left and ends at local x
 * 0. OnDisable puts it back at its off-screen start, so the next enable begins from there.
 */
using UnityEngine;

public class UITransition_Translate : MonoBehaviour {
	public float f_duration = 0.5f;
	public bool b_automated = true;
	
	public enum Direction{ LeftToRight, RightToLeft, UpToDown, DownToUp }
	public Direction direction;
	
	private float f_timePast;
	private float f_progress;
	
	private Transform t_myTransform;
	private enum State{ Off, BringIn, On, Dismiss }
	private State state;
	
	void OnEnable()
	{
		// cached before ResetPosition, which reads it
		if( t_myTransform == null ){
			t_myTransform = transform;
		}
		ResetPosition();
		f_timePast = 0f;
		
		if( b_automated ){
			BringIn();
		}
	}
	
	public void BringIn()
	{
		f_timePast = 0f;
		state = State.BringIn;
	}
	
	public void Dismiss()
	{
		f_timePast = 0f;
		state = State.Dismiss;
	}
	
	void Update()
	{
		switch( state )
		{
			case State.BringIn:
				f_timePast += Time.deltaTime;
				f_progress = 1f/f_duration * f_timePast;
				// the curve 2p - p^2 + 0.1 starts a tenth of the way in and eases out; it reaches
				// 1 at p of about 0.68, so with the default 0.5 s the panel lands after about 0.34
				// s
				f_progress = f_progress + (f_progress - (f_progress *f_progress)) + 0.1f;		
				switch( direction ){
					case Direction.LeftToRight:
						t_myTransform.localPosition = new Vector3( -Screen.width + Screen.width * f_progress, t_myTransform.localPosition.y, t_myTransform.localPosition.z );
						if( t_myTransform.localPosition.x >= 0 ){
							state = State.On;
							// snaps to exactly 0, since the last step usually overshoots
							t_myTransform.localPosition = new Vector3( 0f, t_myTransform.localPosition.y, t_myTransform.localPosition.z );
						}
						break;
					case Direction.RightToLeft:
						break;
					case Direction.UpToDown:
						break;
					case Direction.DownToUp:
						break;
				}
				break;
			case State.Dismiss:
				f_timePast += Time.deltaTime;
				f_progress = f_timePast/f_duration;
				// squared progress eases in: with a 1024-wide screen, x is -256 at half the
				// duration and -1024 at the full duration
				f_progress = f_progress * f_progress;
				switch( direction ){
					case Direction.LeftToRight:
						t_myTransform.localPosition = new Vector3( -1*Screen.width*f_progress, t_myTransform.localPosition.y, t_myTransform.localPosition.z );
						if( t_myTransform.localPosition.x <= -Screen.width ){
							state = State.Off;
							gameObject.SetActive(false);
						}
						break;
					case Direction.RightToLeft:
						break;
					case Direction.UpToDown:
						break;
					case Direction.DownToUp:
						break;
				}
				break;
		}
	}
	
	void OnDisable()
	{
		// Off keeps a slide that is cut short by a disable from resuming on the next enable
		state = State.Off;
		ResetPosition();
	}
	
	void ResetPosition()
	{
		switch( direction ){
			case Direction.LeftToRight:
				t_myTransform.localPosition = new Vector3( -Screen.width, t_myTransform.localPosition.y, t_myTransform.localPosition.z );
				break;
			case Direction.RightToLeft:
				t_myTransform.localPosition = new Vector3( Screen.width, t_myTransform.localPosition.y, t_myTransform.localPosition.z );
				break;
			case Direction.UpToDown:
				t_myTransform.localPosition = new Vector3( t_myTransform.localPosition.x, Screen.height, t_myTransform.localPosition.z );
				break;
			case Direction.DownToUp:
				t_myTransform.localPosition = new Vector3( t_myTransform.localPosition.x, -Screen.height, t_myTransform.localPosition.z );
				break;
		}
	}
}
