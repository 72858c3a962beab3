// Stand-in for iTween's event component: a named tween, set up as the engine's inspector would,
// that plays on its own object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    /// <summary>
    /// This stub offers only six tween types, and any type outside the first five plays FadeTo;
    /// iTween's own event component supports many more kinds, such as rotation, punch and audio
    /// tweens.
    /// </summary>
    public enum TweenType { MoveTo, MoveBy, ScaleTo, ScaleFrom, ColorTo, FadeTo }

    public string tweenName = "";
    public TweenType type;
    public Hashtable values = new Hashtable();

    public static iTweenEvent GetEvent(GameObject obj, string tweenName)
    {
        var found = obj.GetComponents<iTweenEvent>().FirstOrDefault(e => e.tweenName == tweenName);
        if (found == null) throw new ArgumentException("no iTweenEvent named " + tweenName + " on " + obj.name);
        return found;
    }

    public void Play()
    {
        switch (type)
        {
            case TweenType.MoveTo: iTween.MoveTo(gameObject, values); break;
            case TweenType.MoveBy: iTween.MoveBy(gameObject, values); break;
            case TweenType.ScaleTo: iTween.ScaleTo(gameObject, values); break;
            case TweenType.ScaleFrom: iTween.ScaleFrom(gameObject, values); break;
            case TweenType.ColorTo: iTween.ColorTo(gameObject, values); break;
            default: iTween.FadeTo(gameObject, values); break;
        }
    }
}
