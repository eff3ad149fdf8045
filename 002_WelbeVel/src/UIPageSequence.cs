using UnityEngine;

/// <summary>
/// Pages shown one at a time, as a tutorial moves on; past the last page none is shown.
/// </summary>
public class UIPageSequence : MonoBehaviour
{
	public GameObject[] Pages = new GameObject[0];

	protected int _pageIndex;

	public void Next()
	{
		SkipTo(_pageIndex + 1);
	}

	public void SkipTo(int index)
	{
		_pageIndex = index;
		for(int i = 0; i < Pages.Length; i++)
		{
			Pages[i].SetActive(i == index);
		}
	}
}
