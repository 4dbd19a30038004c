/*
 * Loads scenes by name. On exit it registers VideoFinished as the ad callback before showing the
 * video, so the app quits only after the video ends.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour 
{
	public float timeShowBunner = 2;
	
	public void Load ( string levelName) 
	{
		Application.LoadLevel(levelName);
	}

	private void OnLevelWasLoaded (int level) 
	{
		if(level == 1)
		{
		}
	}

	public void ExitGame() 
	{
		AdsController.Instance().onVideoFinished = VideoFinished;
		AdsController.Instance().TryToShowVideoBanner();
	}
  
	public void VideoFinished()
	{
		Application.Quit();
	}
}
