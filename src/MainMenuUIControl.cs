/*
 * Drives the main menu. It shows the stored best score and chosen role, switches between the role
 * picker and the normal view, toggles the settings panel, stores the vibration setting and loads
 * the game scene. Awake initialises the ad and unlock managers before Start calls Home_Show, and
 * most handlers also report their click to ADVManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUIControl : MonoBehaviour
{
	public Text heighestScore;
	public Image scoreSliderBG;
	public Image scoreSlider;
	public InputField input;
	public Toggle shakeToggle;
	
	public GameObject startbtn;
	
	public GameObject roleSet;
	public GameObject selectRoleButton;
	public GameObject selectRoleBottom;

	public GameObject setRoot;
	private int roleId;

	private bool isShowSetRoot = false;

	void Awake()
	{
		XSingleton<ADVManager>.Instance.Init();
		XSingleton<UnlockManager>.Instance.SeizeASeat();
	}

	void Start ()
	{
		Shader.SetGlobalFloat("_Lightness", 1f);
		// The best score is a 0 to 1 fraction: 0.4235 shows as "Best Score 42.35%" and fills the
		// slider to 0.4235.
		float highestScoreStored = PlayerPrefs.GetFloat("highestScore", 0);
		roleId = PlayerPrefs.GetInt("playerId", 0);

		// A stored role id past the last child falls back to role 0.
		if (roleId >= roleSet.transform.childCount)
		{
			roleId = 0;
		}

		// Only the chosen child is switched on here; the others keep their scene state.
		roleSet.transform.GetChild(roleId).gameObject.SetActive(true);
		heighestScore.text = string.Format("Best Score {0:F}%", highestScoreStored * 100);
		scoreSlider.fillAmount = highestScoreStored;

		XSingleton<ADVManager>.Instance.Home_Show();
		if (PlayerPrefs.GetInt("IsOpenShake",0)==0)
		{
			shakeToggle.isOn = false;
		}
		else
		{
			shakeToggle.isOn = true;
		}
	}
	
	public void GotoPlay()
	{
		XSingleton<UnlockManager>.Instance.EnterGameClear();
		// Writes preferences to disk before the scene change.
		PlayerPrefs.Save();
		// The new scene finishes loading on the next frame, so the ad call below still runs.
		SceneManager.LoadScene("GameLogic");
		XSingleton<ADVManager>.Instance.Start_Click();
	}

	public void OpenSelectRole()
	{
		selectRoleBottom.SetActive(true);
		selectRoleButton.SetActive(false);
		heighestScore.gameObject.SetActive(false);
		scoreSlider.gameObject.SetActive(false);
		scoreSliderBG.gameObject.SetActive(false);
		input.gameObject.SetActive(false);
		startbtn.SetActive(false);
		// The role preview sits lower while picking; SaveSelectRole puts it back at 0.6 down.
		roleSet.transform.localPosition = Vector3.down * 2.2f;
		XSingleton<ADVManager>.Instance.Skin_Click();
	}

	public void SaveSelectRole()
	{
		selectRoleBottom.SetActive(false);
		selectRoleButton.SetActive(true);
		heighestScore.gameObject.SetActive(true);
		scoreSlider.gameObject.SetActive(true);
		scoreSliderBG.gameObject.SetActive(true);
		input.gameObject.SetActive(true);
		startbtn.SetActive(true);
		roleSet.transform.localPosition = Vector3.down * 0.6f;
		
	}

	public void CloseSelectRole()
	{
		// Cancelling shows again the role stored under "playerId" and hides every other.
		roleId = PlayerPrefs.GetInt("playerId", 0);
		if (roleId >= roleSet.transform.childCount)
		{
			roleId = 0;
		}
		for (int i = 0; i < roleSet.transform.childCount; ++i)
		{
			if (i == roleId)
			{
				roleSet.transform.GetChild(roleId).gameObject.SetActive(true);
			}
			else
			{
				roleSet.transform.GetChild(i).gameObject.SetActive(false);

			}
		}
		
	}

	public void InputFieldValueChanged()
	{
		XSingleton<ADVManager>.Instance.Name_Click();
	}

	public void OnClickSettingBtn()
	{
		setRoot.SetActive(!isShowSetRoot);
		XSingleton<ADVManager>.Instance.Setting_Click();
		// Tracks the panel's state, so the first click opens it.
		isShowSetRoot = !isShowSetRoot;
	}

	public void OnClickNoAdsBtn()
	{
		XSingleton<ADVManager>.Instance.No_ADS_Click();
	}

	public void OnShakeSettingToogle(bool value)
	{
		int value2 = value ? 1 : 0;
		Debug.Log(value2);
		// CubePlayer vibrates only when it reads 1 here.
		PlayerPrefs.SetInt("IsOpenShake", value2);
	}
}
