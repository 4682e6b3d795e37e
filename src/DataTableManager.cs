/*
 * Two plain data holders with no behavior. KilledUnitData pairs an index with a level. ServerInfo
 * gathers server state, notice and update texts, the game server address and port, review flags,
 * per-platform minimum client versions and app paths.
 */
using UnityEngine;

public class KilledUnitData
{
    public int _Idx;
    public int _Level;
}

public class ServerInfo
{
    public bool state;

    public string noticeTitle;

    public string notice;

    // for game play
    public string gameServerIP;
    public int gameServerPort;

    // app store
    public bool review;
    public bool showBattleBtn;
    // for version check
    public string minClientVersionAnd;
    public string minClientVersionIOS;

    public string updateTitle;
    public string updateMessage;

    public string andriodAppPath;
    public string iosAppPath;

    public string announcementURL = "http://selector.example/news/news.html";
}
