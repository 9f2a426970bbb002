/*
 * Switches the scene between a low and a high quality look and remembers the choice in the
 * PlayerPrefs key quality, with 0 for low and 1 for high. Start picks the post-processing profile
 * for the platform and checks the device model for substring matches. Those checks decide whether
 * post-processing is allowed and whether a first run starts high, and Start then applies the
 * stored choice. Each switch toggles the listed objects, the low-quality layouts and both buttons.
 * It then either sets the camera's profile or, where post-processing is barred, sets anti-aliasing
 * instead.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class Quality : MonoBehaviour {

	public bool isLow;
	private bool mobile;
  public string[] ppBannedDeviceList;
  public string[] startFromHQDeviceList;
	public GameObject lowQualityLayouts;
	public GameObject[] objectsToHide;
	public GameObject hqButton;
	public GameObject lqButton;
  public GameObject camera;
  public PostProcessingProfile postProcessingProfile;
  public PostProcessingProfile iOSPostProcessingProfile;
  private PostProcessingProfile ppp;
  private PostProcessingBehaviour ppb;
  private bool canPostProcess = true;
  private bool canStartFromHigh;
  private int startingQL = 3;

  void Start () {
		lqButton.SetActive(false);
    startingQL = QualitySettings.GetQualityLevel();
    ppb = camera.GetComponent<PostProcessingBehaviour>();
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      ppp = iOSPostProcessingProfile;
    } else {
      ppp = postProcessingProfile;
    }
    checkIfCanPostProcess();
    checkIfCanStartFromHigh();
    Debug.Log(canPostProcess);
    Debug.Log(canStartFromHigh);
    // The default is set on the first run only: a model matching any entry in
    // startFromHQDeviceList starts high, and every other model starts low.
    if (!PlayerPrefs.HasKey("quality")) {
      PlayerPrefs.SetInt("quality", (canStartFromHigh) ? 1 : 0);
    }
    if (PlayerPrefs.GetInt("quality") == 0) {
        SwitchToLow();
    } else {
      SwitchToHigh();
    }

	}

  private void checkIfCanPostProcess () {
    canPostProcess = true;
    string deviceModel = SystemInfo.deviceModel;
    // Any entry that appears anywhere in the model string bars post-processing; with an empty list
    // it stays allowed.
    foreach (string deviceBanned in ppBannedDeviceList) {
      if (deviceModel.Contains(deviceBanned)) {
        canPostProcess = false;
        break;
      }
    }
  }

  private void checkIfCanStartFromHigh () {
    canStartFromHigh = false;
    string deviceModel = SystemInfo.deviceModel;
    foreach (string deviceStartFromHQ in startFromHQDeviceList) {
      if (deviceModel.Contains(deviceStartFromHQ)) {
        canStartFromHigh = true;
        break;
      }
    }
  }

	public void ToggleQuality () {
		if(isLow) {
			SwitchToHigh();
		} else {
			SwitchToLow();
		}
	}

	public void SwitchToLow () {

		isLow = true;

		if(objectsToHide.Length > 0) {
			for (int i = objectsToHide.Length - 1; i >= 0; i--) {
				objectsToHide[i].SetActive(false);
			}
		}

		if(lowQualityLayouts) {
			lowQualityLayouts.SetActive(true);
		}

		hqButton.SetActive(false);
		lqButton.SetActive(true);

//disable post-processing here
  if (canPostProcess) {
    ppb.profile = null;
  } else {
    QualitySettings.antiAliasing = 0;
  }
    // Both switches store the setting, so a toggle made in play persists to the next start.
    PlayerPrefs.SetInt("quality", 0);
	}

	public void SwitchToHigh () {

		isLow = false;

		if(objectsToHide.Length > 0) {
			for (int i = objectsToHide.Length - 1; i >= 0; i--) {
				objectsToHide[i].SetActive(true);
			}
		}

		if(lowQualityLayouts) {
			lowQualityLayouts.SetActive(false);
		}

		hqButton.SetActive(true);
		lqButton.SetActive(false);
//and enable post-processing here
    if (canPostProcess) {
      ppb.profile = ppp;
    } else {
      QualitySettings.antiAliasing = 4;
    }
    PlayerPrefs.SetInt("quality", 1);
	}

}
