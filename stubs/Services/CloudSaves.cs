// Stands in for the saved-games service of the platform's game services (a plain stand-in, not the
// real service; GPS_CloudSaver writes to it). While the player is not signed in
// (Social.localUser.authenticated false) a push or pull fails. Signed in, the cloud keeps what was
// pushed under its name and gives it back on a pull. Both answer at once on the callback:
//     CloudSaves.Push(name, data, success => ...)
//     CloudSaves.Pull(name, (success, data) => ...)   data: a copy of what was pushed, an empty
//                                                      array if nothing was, null on failure.
// Host.CloudFiles shows what the cloud holds.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CloudSaves
{
    internal static readonly Dictionary<string, byte[]> s_Files = new Dictionary<string, byte[]>();

    public static void Push(string name, byte[] data, Action<bool> callback)
    {
        bool success = Social.localUser.authenticated;
        if (success) s_Files[name] = (byte[])data.Clone();
        callback?.Invoke(success);
    }

    public static void Pull(string name, Action<bool, byte[]> callback)
    {
        if (!Social.localUser.authenticated) { callback(false, null); return; }
        callback(true, s_Files.TryGetValue(name, out byte[] data) ? (byte[])data.Clone() : new byte[0]);
    }
}
