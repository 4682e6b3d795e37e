//! @brief 動きの方法
public enum eMoveMethod
{
	/// <summary>
	/// Values are implicitly numbered from zero, so reordering changes them.
	/// </summary>
	LeftRight,
	UpDown,
	CircularXY_Clockwise,
	CircularXY_CounterClockwise,
	CircularXZ_Clockwise,
	CircularXZ_CounterClockwise,
	CircularYZ_Clockwise,
	CircularYZ_CounterClockwise,
}
