using UnityEngine;

using UnityEngine.Advertisements;

/// <summary>
/// A rewarded-video button that grants double points or a continue, depending on RewardType.
/// </summary>
public class RunAdvert : MonoBehaviour {

	public string UnityAdsAndroid = "YOUR_ANDROID_GAME_ID";
    public string UnityAdsiOS = "YOUR_IOS_GAME_ID";
	public bool AffectedByAdvertCount;
	public string RewardType;


	// Use this for initialization
	void Awake () {

		// On unsupported platforms the button hides itself.
		if (Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;

			// Any platform other than Android uses the iOS game ID.
			if (Application.platform == RuntimePlatform.Android) //if Android
			{
			Advertisement.Initialize (UnityAdsAndroid, false);
			}
			else{ //else if iOS
			Advertisement.Initialize (UnityAdsiOS, false);
			}
		} else {
			Debug.Log("Platform not supported");
			gameObject.SetActive(false);
		}

	
	}


	/// <summary>
	/// Fades the button out while no video is ready, and hides it once the watch limit is reached
	/// for count-limited buttons.
	/// </summary>
	void Update(){

		// Faded, not deactivated: an inactive button would never check again, and the first
		// video is still being fetched on the frames after Initialize. NGUI takes no click on a
		// widget at alpha 0.
		TweenAlpha.Begin(gameObject, 0f, Advertisement.isReady("rewardedVideoZone") ? 1f : 0f);


		if (AffectedByAdvertCount) {
						if (GameControl.WatchTrailercount >= GameControl.WatchTrailerMax) {
								gameObject.SetActive (false);
						}
				}

	}



	void OnClick(){

		GameControl.ViewingAdvert = true;

			if (Advertisement.isReady("rewardedVideoZone"))
			{
		
			// The count rises when the ad is shown, even if the video is not finished.
			GameControl.WatchTrailercount++;

			Advertisement.Show ("rewardedVideoZone", new ShowOptions
			{ 
			pause = true,
			resultCallback = result => {
			// The reward is given only for a fully watched video.
			if(result == ShowResult.Finished) {
			Debug.Log("Video Finished! Reward time");

						if(RewardType == "double points") {
							GameControl.DoublePoints();
							// The double-points button hides after use so it cannot be used twice.
							gameObject.SetActive (false);
						} else if (RewardType == "continue"){

						GameControl.ContinuePlay();
						}


				
				// Cleared only after a finished video.
				GameControl.ViewingAdvert = false;
			}
			}
			});
		}
	
	}







}
