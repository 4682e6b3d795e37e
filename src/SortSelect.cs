/// <summary>
/// Callback type that takes one CARD_SORT value and returns nothing.
/// </summary>
public delegate void SortSelect(CARD_SORT sort);
