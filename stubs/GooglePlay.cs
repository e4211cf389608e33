// Stand-in for Stan's Assets Android Native / Google Play plug-in (SA.Common.Pattern.Singleton,
// GooglePlayConnection, GooglePlayManager, AndroidSocialGate, PermissionsManager): sign-in succeeds
// at once, leaderboard and share calls print what they got, a requested permission is granted.
using System;
using System.Collections.Generic;
using System.Text;
using StandIn;
using UnityEngine;

namespace SA.Common.Pattern
{
    // The first use of Instance creates a kept GameObject named after T that holds the component.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                MonoBehaviour found;
                SingletonInstances.ByType.TryGetValue(typeof(T), out found);
                T instance = found as T;
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                    SingletonInstances.ByType[typeof(T)] = instance;
                }
                return instance;
            }
        }
    }

    // Kept outside the generic class so that a new boot starts with no instances.
    internal static class SingletonInstances
    {
        internal static Dictionary<Type, MonoBehaviour> ByType = new Dictionary<Type, MonoBehaviour>();
    }
}



public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    private static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

    public static GPConnectionState State
    {
        get { return state; }
    }

    // No real sign-in: the player is signed in at once.
    public void Connect()
    {
        if (state == GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        state = GPConnectionState.STATE_CONNECTED;
        Engine.Print("Google Play: signed in");
    }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    // Best score submitted per leaderboard in this session.
    private Dictionary<string, long> best = new Dictionary<string, long>();

    public void SubmitScore(string leaderboardId, long score)
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            Engine.Print("Google Play: not signed in, score " + score + " for " + leaderboardId + " not sent");
            return;
        }
        long old;
        if (!best.TryGetValue(leaderboardId, out old) || score > old)
        {
            best[leaderboardId] = score;
        }
        Engine.Print("Google Play: submitted score " + score + " to " + leaderboardId);
    }

    public void ShowLeaderBoardsUI()
    {
        StringBuilder line = new StringBuilder("Google Play: leaderboards");
        if (best.Count == 0)
        {
            line.Append(" (no scores submitted)");
        }
        foreach (KeyValuePair<string, long> pair in best)
        {
            line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
        }
        Engine.Print(line.ToString());
    }
}

public static class AndroidSocialGate
{
    // Prints the share as one line (the message's line breaks become spaces).
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
    {
        string text = string.Join(" ", (message ?? "").Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        string line = "Share: " + caption + ": " + text;
        if (texture != null)
        {
            line += " [image]";
        }
        if (!string.IsNullOrEmpty(packageNamePattern))
        {
            line += " (app " + packageNamePattern + ")";
        }
        Engine.Print(line);
    }
}

public enum AN_Permission
{
    READ_EXTERNAL_STORAGE
}

public class PermissionsManager : SA.Common.Pattern.Singleton<PermissionsManager>
{
    // One bit per AN_Permission that the user has granted.
    private static long granted = 0;

    public static bool IsPermissionGranted(AN_Permission permission)
    {
        return (granted & (1L << (int)permission)) != 0;
    }

    // The user answers yes to every request.
    public void RequestPermissions(params AN_Permission[] permissions)
    {
        foreach (AN_Permission permission in permissions)
        {
            granted |= 1L << (int)permission;
            Engine.Print("Permission " + permission + " requested: granted");
        }
    }
}
