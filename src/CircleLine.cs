/*
 * Resizes and tints the _Circle texture when setCircle is called.
 */
using UnityEngine;

public class CircleLine : MonoBehaviour
{
	public UITexture			_Circle;

	void Start()
	{
	
	}
	
	void Update()
	{
	
	}

	public void setCircle( float fSize, Color color )
	{
		// The cast truncates, so a size of 12.9 gives width 12; height is always 100.
		_Circle.SetDimensions( (int)fSize, 100 );
		_Circle.color = color;
	}
}
