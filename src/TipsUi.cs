/*
 * Floating tip text: from a frame after Start it fades its alpha down from 1 over about a second
 * while rising faster each frame and growing. The object destroys itself 3 seconds after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TipsUi : MonoBehaviour {
    public Text text;
    private float timer = 1;
    public Color color = Color.black;

    bool isStart = false;
	// Use this for initialization
	void Start () {

        text = GetComponent<Text>();

        text.color = color;
        StartCoroutine(WaitStart());
        Destroy(this.gameObject, 3);
    }
    IEnumerator WaitStart()
    {
        // Waits at least one frame before Update begins animating.
        yield return new WaitForSeconds(0);

        isStart = true;
    }

    public void SetValue(string content)
    {
        text.text = content;
    }
    // Update is called once per frame
    void Update () {
        if (!isStart)
            return;
        timer -= Time.deltaTime;

        this.text.color = new Color(color.r, color.g, color.b, timer);

        // The rise per frame is 1 - timer, growing from near 0 to about 1 unit per frame as the
        // text fades.
        this.transform.position += new Vector3(0, 1 - timer, 0);

        this.transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, 0);
    }
}
