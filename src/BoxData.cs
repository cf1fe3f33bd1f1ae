using UnityEngine;

/// <summary>
/// One skin and its unlock. The value reached and the unlocked state are saved in PlayerPrefs
/// under the box id, so an unlock lasts from one start to the next.
/// </summary>
public class BoxData
{
    public UnlockCondition Condition { get; private set; }
    public string UnlockITC { get; private set; }
    public int UnlockMaxNum { get; private set; }
    public bool IsUnlock { get; private set; }

    private int _id;
    private float _value;

    public BoxData(int id, string name, UnlockCondition condition, string unlockITC, int unlockMaxNum)
    {
        _id = id;
        Condition = condition;
        UnlockITC = unlockITC;
        UnlockMaxNum = unlockMaxNum;
        _value = PlayerPrefs.GetFloat("BoxValue" + id, 0);
        IsUnlock = condition == UnlockCondition.Free || PlayerPrefs.GetInt("BoxUnlock" + id, 0) == 1;
    }

    /// <summary>
    /// May pass 1; the free box, with nothing to reach, is full.
    /// </summary>
    public float Progress
    {
        get { return UnlockMaxNum > 0 ? _value / UnlockMaxNum : 1; }
    }

    /// <summary>
    /// Keeps the highest value reached. value2 is the round's kills: a cover with 0 kill counts
    /// only when it is 0.
    /// </summary>
    public void SetData(float value, int value2)
    {
        if (Condition == UnlockCondition.CoverMapZeroKill && value2 != 0)
        {
            return;
        }
        if (value > _value)
        {
            _value = value;
        }
    }

    public void Unlock()
    {
        if (_value >= UnlockMaxNum)
        {
            IsUnlock = true;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetFloat("BoxValue" + _id, _value);
        PlayerPrefs.SetInt("BoxUnlock" + _id, IsUnlock ? 1 : 0);
    }
}
