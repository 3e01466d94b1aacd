/*
 * Stand-in for the iTween tween plugin (not on these machines). A tween is an iTween component on
 * its target object: after its delay it eases, frame by frame over its time, from where the object
 * is to the values given, calls onupdate with the current value and at the end oncomplete (an
 * Action, or a method name sent to oncompletetarget), then removes itself. Keys are case-blind.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these five ease types exist in this stub, while iTween's own EaseType has many more; as
    /// in iTween, easeOutExpo is what a tween uses when no easetype is given.
    /// </summary>
    public enum EaseType { easeInQuad, easeOutExpo, easeOutBounce, easeOutBack, easeOutElastic }

    private string type_;
    private Hashtable args_;
    private float elapsed_;
    private bool begun_;
    private bool stopped_;
    private Vector3 from_;
    private Vector3 to_;

    /// <summary>
    /// An odd trailing argument is dropped here without a word, whereas iTween's Hash logs an error
    /// and returns null when the argument count is odd.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }

    public static void Stop(GameObject target, string type)
    {
        foreach (var tween in target.GetComponents<iTween>())
        {
            if (tween.type_.StartsWith(type, StringComparison.OrdinalIgnoreCase))
            {
                tween.stopped_ = true;
                Destroy(tween);
            }
        }
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.type_ = type;
        tween.args_ = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
    }

    private float Number(string key, float value)
    {
        return args_.ContainsKey(key) ? Convert.ToSingle(args_[key]) : value;
    }

    private bool IsLocal { get { return args_.ContainsKey("islocal") && (bool)args_["islocal"]; } }

    private Vector3 Current
    {
        get
        {
            if (type_ == "ScaleTo") return transform.localScale;
            return IsLocal ? transform.localPosition : transform.position;
        }
        set
        {
            if (type_ == "ScaleTo") transform.localScale = value;
            else if (IsLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    private void Update()
    {
        if (stopped_) return;
        elapsed_ += Time.deltaTime;
        float delay = Number("delay", 0f);
        if (elapsed_ < delay) return;
        if (!begun_)
        {
            begun_ = true;
            from_ = type_ == "ValueTo" ? new Vector3(Number("from", 0f), 0f, 0f) : Current;
            to_ = type_ == "ValueTo" ? new Vector3(Number("to", 0f), 0f, 0f)
                : new Vector3(Number("x", from_.x), Number("y", from_.y), Number("z", from_.z));
        }
        float time = Number("time", 1f);
        float t = time > 0f ? Mathf.Clamp01((elapsed_ - delay) / time) : 1f;
        Vector3 value = Vector3.LerpUnclamped(from_, to_, Ease(t));
        if (type_ == "ValueTo")
        {
            var onupdate = args_["onupdate"] as Action<object>;
            if (onupdate != null) onupdate(value.x);
        }
        else
        {
            Current = value;
        }
        if (t >= 1f)
        {
            stopped_ = true;
            Destroy(this);
            Complete();
        }
    }

    private void Complete()
    {
        object oncomplete = args_["oncomplete"];
        if (oncomplete is Action)
        {
            ((Action)oncomplete)();
        }
        else if (oncomplete is string)
        {
            GameObject target = args_["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)oncomplete, args_["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    private float Ease(float t)
    {
        EaseType ease = args_.ContainsKey("easetype") ? (EaseType)args_["easetype"] : EaseType.easeOutExpo;
        switch (ease)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutBack:
                return (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f;
            case EaseType.easeOutElastic:
                return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
