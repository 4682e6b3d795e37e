using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A bundle waiting in ResourceMng's queue. Repeated requests for one key share the entry; each
/// caller's callback is kept under its request id so that ReleaseData can drop it.
/// </summary>
public class ResLoadData
{
    public string _name;
    public string _path;
    public Type _resType;
    public Dictionary<int, Action<UnityEngine.Object>> _callBacks = new Dictionary<int, Action<UnityEngine.Object>>();
}
