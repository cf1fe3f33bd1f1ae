/*
 * Turns the children of boxSet into a horizontal role carousel. OnEnable lays them out 4 units
 * apart and shifts their parent so the saved role lands at world x 0. Sideways mouse drags in
 * Update slide the parent 4 units to the neighbouring role over _Duration seconds and refresh the
 * unlock panel through Show. roleId is the index shared by all of these: SelecteRole stores it in
 * PlayerPrefs, and OnDisable restores the spinning display with only that role left active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectRoleUI : MonoBehaviour {
	public GameObject boxSet;
	public Button Select;
	public Image Progress;
	public Text Info;
    public Text ProgressText;

    private int roleId;

	private int totalCount;
    private Vector3 mousePos = Vector3.zero;

    /// <summary>
    /// Seconds one 4-unit slide takes; _IsMove, _Time and _MovePos drive the slide and block new
    /// swipes until it ends.
    /// </summary>
    float _Duration = 0.2f;

    private bool _IsMove = false;
    private float _Time = 0;
    private Vector3 _MovePos = Vector3.zero;
    private Vector3 _MoveScale = Vector3.zero;

    /// <summary>
    /// Parent being slid; it is set on each sideways drag and read by the move in Update.
    /// </summary>
    private Transform par;

    void Start()
    {
    }

    void OnEnable()
    {
        roleId = PlayerPrefs.GetInt("playerId",0);
        Transform trans = boxSet.transform.parent;
        // Stops the idle spin and sets a fixed tilt while a role is being chosen.
        trans.GetComponent<RotateObject>().enabled = false;
        trans.rotation = Quaternion.Euler(-10, 70, -30);
        totalCount = boxSet.transform.childCount;
        
        for (int i = 0; i < totalCount; i++)
        {
            Transform tsf = boxSet.transform.GetChild(i);
            tsf.gameObject.SetActive(true);
            tsf.position = new Vector3(i * 4, tsf.position.y, tsf.position.z);
        }
        // For example, with roleId 2 child 2 is placed at x 8, then the parent moves 8 to the
        // left, bringing that child to x 0.
        trans.transform.position -= new Vector3(roleId * 4, 0, 0);
        Show();
    }

	void OnDisable()
	{
        // Skips the restore if boxSet has already been destroyed.
        if (boxSet)
        {
           Transform trans = boxSet.transform.parent;
        trans.position = new Vector3(0, trans.position.y, trans.position.z);
        trans.GetComponent<RotateObject>().enabled = true;

        for (int i = 0; i < boxSet.transform.childCount; i++)
        {
            Transform tsf = boxSet.transform.GetChild(i);
            tsf.position = new Vector3(0, tsf.position.y, tsf.position.z);
            // Leaves only the current role visible when the carousel closes; roleId is the last
            // role browsed, whether or not it was saved.
            if (i!= roleId)
                 tsf.gameObject.SetActive(false);
        }
      }
    }

    void Update () {
        if (Input.GetMouseButtonDown(0))
            mousePos = Input.mousePosition;
        else if (Input.GetMouseButtonUp(0))
        {
            Vector3 detPos = Input.mousePosition - mousePos;

            // Only drags of more than 2 pixels sideways count as swipes. A right drag goes to the
            // previous role and a left drag to the next, each stopping at the ends of the list.
            if (Mathf.Abs(detPos.x) > 2)
            {
                par = boxSet.transform.parent;
                
                if(detPos.x>0)
                {
                    if (roleId > 0)
                    {
                        if(!_IsMove)
                        {
                            _MovePos = par.position + new Vector3(4, 0, 0);
                            roleId--;
                            _IsMove = true;
                            _Time = 0;
                            Show();
                        }
                    }
                }
                else if(detPos.x < 0)
                {
                    if (roleId < totalCount - 1)
                    {
                        if (!_IsMove)
                        {
                            _MovePos = par.position - new Vector3(4, 0, 0);
                            roleId++;
                            _IsMove = true;
                            _Time = 0;
                            Show();
                        }
                    }
                }
            }
        }

        if(_IsMove)
        {
            if(_Time < _Duration)
            {
                _Time += Time.deltaTime;
                // Lerping from the current position with a growing factor eases the slide. Once
                // _Time passes _Duration the factor reaches 1 and the parent lands exactly on
                // _MovePos; the next frame ends the move.
                par.position = Vector3.Lerp(par.position, _MovePos, _Time/ _Duration);
            }
            else
            {
                _IsMove = false;
                _Time = 0;
            }
        }
    }

    public void SelecteRole()
    {
        // Saves the browsed role as the chosen one, then calls ADVManager.Skin_Select_Click.
        PlayerPrefs.SetInt("playerId", roleId);
        XSingleton<ADVManager>.Instance.Skin_Select_Click();
    }

    public void Show()
    {
        // Unlocked roles show the Select button, locked ones show the progress bar instead, and
        // with no data both are hidden.
        BoxData boxData = XSingleton<UnlockManager>.Instance.Get(roleId);
        if(boxData!=null)
        {
            Select.gameObject.SetActive(boxData.IsUnlock);
            Progress.transform.parent.gameObject.SetActive(!boxData.IsUnlock);
            Progress.fillAmount = (boxData.Progress);
           Info.text = string.Format(boxData.UnlockITC, boxData.UnlockMaxNum);
            // The percentage is capped at 100 and truncated: Progress 0.456 shows 45% and 1.3
            // shows 100%.
            ProgressText.text = (int)(Mathf. Min(1, boxData.Progress)*100) +"%";
                
        }
        else
        {
            Select.gameObject.SetActive(false);
            Progress.transform.parent.gameObject.SetActive(false);
        }
    }
}
