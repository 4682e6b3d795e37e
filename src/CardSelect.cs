/// <summary>
/// Callback that takes a long index and a flag that is true for an addition.
/// </summary>
public delegate void CardSelect(long idx, bool isAdded);
