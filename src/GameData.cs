using UnityEngine;
using System;

/// <summary>
/// The settings asset (Resources/GameData): where the download server and the game server are.
/// </summary>
public class GameData : ScriptableObject
{
    public ServerData Server;
}

[Serializable]
public class ServerData
{
    /// <summary>
    /// Root URL of the patch files, without a trailing '/'.
    /// </summary>
    public string DownLoadServer;

    /// <summary>
    /// Root URL of the game server's requests.
    /// </summary>
    public string GameServer;
}
