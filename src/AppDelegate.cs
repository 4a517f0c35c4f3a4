/*
 * Relays UI notifications through static events: callers use the On methods on the singleton
 * instance, and each forwards a background index, a point name, a log text or an animation-button
 * image to the subscribers currently attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppDelegate : Singleton<AppDelegate> {
	public delegate void ChangeBGDelegate(int i);
	public static event ChangeBGDelegate changeBGEvent;
	public void OnChangeBGEvent(int i ) {
		// With no subscribers the event is null and invoking it would throw, so the check makes
		// the call do nothing instead.
		if (changeBGEvent != null) {
			changeBGEvent (i);
		}
	}


	public delegate void ShowPartPointName(string s);
	public static event ShowPartPointName showPointName;
	public void OnShowPartPointName(string s){
		if (showPointName != null) {
			showPointName (s);
		}
	}


    public delegate void ChangeLogDele(string s);
    public static event ChangeLogDele ChangeLogEvent;
    public void OnChangeLogEvent(string s)
    {
        if (ChangeLogEvent != null)
        {
            ChangeLogEvent(s);
        }
    }

    public delegate void ChangeAniBtnImgDele(Image s);
    public static event ChangeAniBtnImgDele ChangeAniBtnImgEvent;
    public void OnChangeAniBtnImg(Image s)
    {
        if (ChangeAniBtnImgEvent != null)
        {
            ChangeAniBtnImgEvent(s);
        }
    }

}
