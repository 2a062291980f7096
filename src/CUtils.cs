/*
 * Groups unrelated static helpers over Unity and the device. SetActionTime and GetActionTime pair
 * through CPlayerPrefs under "action_time_" plus the action name, so the seconds since an action
 * are GetCurrentTime minus GetActionTime.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;

public static class CUtils
{
    public static bool IsPointerOverUIObject()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    public static T GetRandom<T>(T[] array)
    {
        // The int form of Range excludes its upper bound, so the index runs from 0 to Length - 1.
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Set only by the remove-ads purchase.
    /// </summary>
    public static bool IsAdsRemoved()
    {
        return CPlayerPrefs.GetBool("is_ads_removed", false);
    }

    /// <summary>
    /// Calls back on the next frame: 0 when the device has a connection, 1 when it has none.
    /// </summary>
    public static void CheckConnection(MonoBehaviour behaviour, Action<int> onComplete)
    {
        behaviour.StartCoroutine(Check(onComplete));
    }

    private static IEnumerator Check(Action<int> onComplete)
    {
        // Reachability is read only after waiting one frame, so the callback never runs during the
        // call to CheckConnection.
        yield return null;
        onComplete(Application.internetReachability == NetworkReachability.NotReachable ? 1 : 0);
    }

    /// <summary>
    /// Seconds since 1970 by the device's clock.
    /// </summary>
    public static double GetCurrentTime()
    {
        return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static void SetActionTime(string action)
    {
        CPlayerPrefs.SetDouble("action_time_" + action, GetCurrentTime());
    }

    /// <summary>
    /// -1 when the action has never been recorded.
    /// </summary>
    public static double GetActionTime(string action)
    {
        // Times since 1970 are positive, so -1 cannot be mistaken for a recorded time.
        return CPlayerPrefs.GetDouble("action_time_" + action, -1);
    }

    public static bool IsAppInstalled(string packageName)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        // Walks from the activity to its PackageManager. A null launch intent means no launchable
        // package by that name.
        return packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName) != null;
    }

    public static void OpenStore(string packageName)
    {
        Application.OpenURL("market://details?id=" + packageName);
    }

    public static void SetY(this Transform transform, float y)
    {
        // Only y changes; x and z are kept.
        Vector3 position = transform.position;
        transform.position = new Vector3(position.x, y, position.z);
    }
}
