/*
 * Fills the name field with the saved name, "Player" if none, and SaveName stores the edited text
 * under "name".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRecord : MonoBehaviour
{
    public InputField nameInput;

    private void Start()
    {
        var lastNameInput = PlayerPrefs.GetString("name", "Player");
        nameInput.text = lastNameInput;
    }

    public void SaveName()
    {
        PlayerPrefs.SetString("name", nameInput.text);
        XSingleton<ADVManager>.Instance.Name_Success_Click();
    }

	void Update () {
		
	}
}
