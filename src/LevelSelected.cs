/*
 * Runs a level carousel: each frame it picks the entry nearest the screen's horizontal middle,
 * shows only the object at the same index in levelsObjects, and eases every entry's size toward
 * activeSize or unActiveSize.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelected : MonoBehaviour 
{
	public GameObject tutorialPanel;
	
	public int LevelWasSelected { get { return levelWasSelected; } }
	
	[SerializeField]
	private Vector2 activeSize;
	
	[SerializeField]
	private Vector2 unActiveSize;
	
	[SerializeField]
	private List<RectTransform> levels = new List<RectTransform>();
	
	[SerializeField]
	private List<GameObject> levelsObjects = new List<GameObject>();
	
	private int levelWasSelected = 0;

	void Update () 
	{
		DetectCurrent();
		
		ActivateLevels();
		
		LerpLevels();
	}
	
	private void LerpLevels()
	{
		for(int i = 0; i < levels.Count; i++)
		{
			if(i != levelWasSelected)
			{
				levels[i].sizeDelta = Vector2.Lerp(levels[i].sizeDelta, unActiveSize, Time.deltaTime * 10);
			}
			else
			{
				levels[i].sizeDelta = Vector2.Lerp(levels[i].sizeDelta, activeSize, Time.deltaTime * 10);
			}
		}
	}
	
	private void DetectCurrent()
	{
		float minDist = Mathf.Infinity;
		int wasSelected = levelWasSelected;
		for(int i = 0; i < levels.Count; i++)
		{
			float xScreenPos = RectTransformUtility.WorldToScreenPoint(null, 
				levels[i].position).x;
			// Screen.width / 2 is integer division. With width 1080 and entries at x 500 and 600,
			// the distances are 40 and 60, so index 0 wins; the strict comparison makes ties keep
			// the lower index.
			float dist = Mathf.Abs(Screen.width / 2 - xScreenPos);
			if(dist < minDist)
			{
				minDist = dist;
				wasSelected = i;
			}
		}
		levelWasSelected = wasSelected;
	}
	
	private void ActivateLevels()
	{
		for(int i = 0; i < levelsObjects.Count; i++)
		{
			if(levelWasSelected != i)
			{
				levelsObjects[i].SetActive(false);
			}
			else
			{
				levelsObjects[i].SetActive(true);
			}
		}
	}

	public void OnButtonEnter()
	{
		if(PlayerPrefs.GetInt("Tutorial")  != 0)
		{
		}
		
		// The flag is set to 1 and the panel is shown whatever value was stored before.
		PlayerPrefs.SetInt("Tutorial", 1);
		
		tutorialPanel.SetActive(true);
	}
}
