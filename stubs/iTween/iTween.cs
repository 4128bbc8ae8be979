// Stand-in for the iTween tween plugin: ScaleTo and ValueTo with Hash arguments. A tween runs over
// "time" after "delay" (linear easing); "onupdate" gets the value each frame and "oncomplete" is sent
// at the end, both as messages to the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutBounce,
        easeOutBack,
        easeInBack
    }

    private Hashtable mArgs;
    private bool mIsScale, mIsRunning, mDone;
    private Vector3 mFrom, mTo;
    private float mElapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    private static void Launch(GameObject target, Hashtable args, bool isScale)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mIsScale = isScale;
    }

    private float Arg(string key, float defaultValue)
    {
        return mArgs.ContainsKey(key) ? Convert.ToSingle(mArgs[key]) : defaultValue;
    }

    void Update()
    {
        if (mDone)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float delay = Arg("delay", 0), time = Arg("time", 1);
        if (mElapsed < delay)
        {
            return;
        }
        if (!mIsRunning)
        {
            mIsRunning = true;
            Vector3 scale = transform.localScale;
            mFrom = mIsScale ? scale : new Vector3(Arg("from", 0), 0, 0);
            // This stub reads only x, y and z as the target scale and only float from and to
            // values, whereas iTween's ScaleTo also takes a "scale" vector and its ValueTo also
            // tweens vectors, colors and rects.
            mTo = mIsScale ? new Vector3(Arg("x", scale.x), Arg("y", scale.y), Arg("z", scale.z)) : new Vector3(Arg("to", 0), 0, 0);
        }
        float t = time > 0 ? Mathf.Min((mElapsed - delay) / time, 1) : 1;
        Vector3 value = mFrom + (mTo - mFrom) * t;
        if (mIsScale)
        {
            transform.localScale = value;
        }
        else if (mArgs.ContainsKey("onupdate"))
        {
            gameObject.SendMessage((string)mArgs["onupdate"], value.x);
        }
        if (t >= 1)
        {
            mDone = true;
            Destroy(this);
            if (mArgs.ContainsKey("oncomplete"))
            {
                gameObject.SendMessage((string)mArgs["oncomplete"]);
            }
        }
    }
}
