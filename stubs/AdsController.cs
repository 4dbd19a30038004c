// Plain stand-in for the ad service, which can't be had here: there is no ad network, so the video
// is reported finished at once.
public class AdsController
{
	static AdsController instance;

	public System.Action onVideoFinished;

	public static AdsController Instance ()
	{
		if (instance == null)
			instance = new AdsController();
		return instance;
	}

	public void TryToShowVideoBanner ()
	{
		if (onVideoFinished != null)
			onVideoFinished();
	}
}
