using UnityEngine;

/// <summary>
/// Shows a grade as that many stars (grade is one-based: (int)rarity + 1).
/// </summary>
public class GradeCtrl : MonoBehaviour
{
	public GameObject[] stars = new GameObject[0];
	public UIGrid grid;

	public void Set(int grade)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			NGUITools.SetActive(stars[i], i < grade);
		}

		// The shown stars close up around the hidden ones.
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}
