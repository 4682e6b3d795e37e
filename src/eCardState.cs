/// <summary>
/// Card states numbered from zero, with _INIT set explicitly to zero.
/// </summary>
public enum eCardState
{
	_INIT = 0,
	_STAY,
	_TOUCH,
	_DRAG,
	_MOVE,
}
