// Stand-in for iTween, a Unity tweening plug-in: each tween is a component that moves or turns its
// object over the engine's frames and, at the end, sends its oncomplete message to that object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeInOutSine }
    public enum LoopType { none, pingPong }

    Vector3[] path;
    bool isLocal;
    Vector3 turns;
    float duration, elapsed, done;
    EaseType easeType;
    LoopType loopType;
    string oncomplete;

    /// <summary>Name, value, name, value...; names are read without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time) => MoveBy(target, Hash("amount", amount, "time", time));

    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position;
        Begin(target, args, new[] { from, from + (Vector3)args["amount"] }, Vector3.zero);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["isLocal"] is bool isLocal && isLocal;
        Vector3 from = local ? target.transform.localPosition : target.transform.position, to = from;
        if (args["path"] is Vector3[] points)
        {
            Vector3[] path = new Vector3[points.Length + 1];
            path[0] = from;
            points.CopyTo(path, 1);
            Begin(target, args, path, Vector3.zero).isLocal = local;
            return;
        }
        if (args.ContainsKey("position"))
        {
            to = (Vector3)args["position"];
        }
        to.Set(Number(args, "x", to.x), Number(args, "y", to.y), Number(args, "z", to.z));
        Begin(target, args, new[] { from, to }, Vector3.zero).isLocal = local;
    }

    /// <summary>x, y and z are whole turns about the object's own axes.</summary>
    public static void RotateBy(GameObject target, Hashtable args) =>
        Begin(target, args, null, new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0)));

    /// <summary>Ends every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (Component component in target.components.ToArray())
        {
            if (component is iTween tween)
            {
                Stop(tween);
            }
        }
    }

    static float Number(Hashtable args, string name, float otherwise) => args.ContainsKey(name) ? Convert.ToSingle(args[name]) : otherwise;

    static iTween Begin(GameObject target, Hashtable args, Vector3[] path, Vector3 turns)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.path = path;
        tween.turns = turns;
        float distance = path == null ? turns.magnitude * 360 : Length(path, path.Length - 1);
        // With neither time nor speed given, the duration is the distance at one unit per second.
        // iTween instead uses a default time of one second.
        tween.duration = args.ContainsKey("time") ? Number(args, "time", 0) : distance / Number(args, "speed", 1);
        // The default here is linear, where iTween's default ease type is easeOutExpo.
        tween.easeType = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.loopType = args["looptype"] is LoopType loop ? loop : LoopType.none;
        tween.oncomplete = args["oncomplete"] as string;
        return tween;
    }

    static float Length(Vector3[] path, int segments)
    {
        float length = 0;
        for (int i = 0; i < segments; i++)
        {
            length += (path[i + 1] - path[i]).magnitude;
        }
        return length;
    }

    Vector3 PointAt(float fraction)
    {
        float left = fraction * Length(path, path.Length - 1);
        for (int i = 0; i + 1 < path.Length; i++)
        {
            float segment = (path[i + 1] - path[i]).magnitude;
            if (left <= segment && segment > 0)
            {
                return Vector3.Lerp(path[i], path[i + 1], left / segment);
            }
            left -= segment;
        }
        return path[path.Length - 1];
    }

    static float Ease(EaseType type, float t) =>
        type == EaseType.easeInSine ? 1 - (float)Math.Cos(t * Math.PI / 2)
        : type == EaseType.easeInOutSine ? (1 - (float)Math.Cos(t * Math.PI)) / 2
        : t;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1), eased = Ease(easeType, t);
        if (path == null)
        {
            transform.rotation = transform.rotation * Quaternion.Euler(turns * 360 * (eased - done));
        }
        else if (isLocal)
        {
            transform.localPosition = PointAt(eased);
        }
        else
        {
            transform.position = PointAt(eased);
        }
        done = eased;
        if (t < 1)
        {
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            Array.Reverse(path);
            elapsed = done = 0;
            return;
        }
        Stop(this);
        if (oncomplete != null)
        {
            gameObject.SendMessage(oncomplete);
        }
    }

    static void Stop(iTween tween)
    {
        tween.enabled = false;
        Destroy(tween);
    }
}
