/*
 * Singleton that keeps progress counters in PlayerPrefs and a fixed table of 21 BoxData entries,
 * each with an unlock condition. The constructor builds the table, loads the counters, and updates
 * the consecutive-login count by comparing calendar days. GameEndCheackUnlock passes each box the
 * counter that matches its condition, then has it unlock and save, then flushes PlayerPrefs. The
 * per-game values AGameKillNum, AGameCoverMap and AGameSurvivalTime are reset by EnterGameClear
 * and must be set before the check runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockManager : XSingleton<UnlockManager>
{
    public int ConsecutiveDay { get; private set; }
    public bool IsKillKing { get; private set; }

    /*
     记录登录时间戳
    */
    public long LastLoginTime { get;private set; }

    public List<BoxData> m_BoxData = new List<BoxData>();

    public int ReviveNum { get ; set ; }
    public int AGameKillNum { get; set; }
    public float AGameCoverMap { get; set; }
    public float AGameSurvivalTime { get; set; }

    public UnlockManager()
    {
        // The table must exist before the login handling below, because AddConsecutiveDay runs the
        // unlock check over m_BoxData.
        InitBox();

        ConsecutiveDay = PlayerPrefs.GetInt("ConsecutiveDay",0);
        // The flag is stored as 1 or 0, since PlayerPrefs has no bool type.
        IsKillKing = PlayerPrefs.GetInt("IsKillKing", 0) > 0 ? true : false;
        ReviveNum = PlayerPrefs.GetInt("ReviveNum",0);
        if (PlayerPrefs.HasKey("LoginTime"))
        {
            // The time is stored as a string because second counts since year 1 are beyond int
            // range. A non-numeric stored string makes Convert.ToInt64 throw.
            LastLoginTime = Convert.ToInt64(PlayerPrefs.GetString("LoginTime",""));
            long cur   = GetCurSecond();
            DateTime dateTimeLast    = GetDateTime(LastLoginTime);
            DateTime dateTimeCur     = GetDateTime(cur);
            // Date drops the time of day, and dividing by TicksPerDay gives a whole day number. A
            // login at 23:50 followed by one at 00:10 gives a difference of 1, although only 20
            // minutes passed.
            long  last = dateTimeLast.Date.Ticks / TimeSpan.TicksPerDay;
            long  ll  = dateTimeCur.Date.Ticks / TimeSpan.TicksPerDay;
            Debug.Log(ll- last);
            // A difference of 0 leaves the count as it is, and a gap larger than one day resets it
            // to 0.
            if((ll - last ) == 1)//说明连续登录成功
            {
                AddConsecutiveDay();
            }
            else if ((ll - last) > 1) //中断了
            {
                ConsecutiveDay = 0;
                PlayerPrefs.SetInt("ConsecutiveDay", ConsecutiveDay);
            }
            // The stored time changes only when the day changes, so it keeps the first login of
            // each day.
            if (ll != last)
            {
                LastLoginTime = cur;
                PlayerPrefs.SetString("LoginTime", LastLoginTime.ToString());
            }
        }
        else
        {
            // On the first run the time is recorded and the day count keeps its stored default of
            // 0.
            LastLoginTime = GetCurSecond();
            PlayerPrefs.SetString("LoginTime", LastLoginTime.ToString());
        }
    }

    public void SeizeASeat()
    {

    }

    private void InitBox()
    {
        // Clearing first stops repeated calls from adding duplicates. Each box id equals its list
        // position, 0 to 20.
        m_BoxData.Clear();
        BoxData box = null;
        Debug.Log("AAAAAAAAAAAAA");
        box = new BoxData(0,"box", UnlockCondition.Free, "",0);
        m_BoxData.Add(box);

        box = new BoxData(1,"tuzi", UnlockCondition.ConsecutiveLoginDay, "Play {0} consecutive day", 1);
        m_BoxData.Add(box);

        box = new BoxData(2,"xiong", UnlockCondition.KillKing, "Kill the king", 1);
        m_BoxData.Add(box);

        box = new BoxData(3,"gou", UnlockCondition.SurvivalTime, "Stay {0} seconds outside your area", 5);
        m_BoxData.Add(box);

        box = new BoxData(4,"yazi", UnlockCondition.SurvivalTime, "Stay {0} seconds outside your area", 10);
        m_BoxData.Add(box);


        box = new BoxData(5,"qiche1", UnlockCondition.CoverMap, "Cover at least {0}% of the map", 10);
        m_BoxData.Add(box);

        box = new BoxData(6,"qiche2", UnlockCondition.CoverMap, "Cover at least {0}% of the map", 25);
        m_BoxData.Add(box);

        box = new BoxData(7,"feiji", UnlockCondition.CoverMap, "Cover at least {0}% of the map", 50);
        m_BoxData.Add(box);

        box = new BoxData(8,"tank", UnlockCondition.CoverMap, "Cover at least {0}% of the map", 80);
        m_BoxData.Add(box);

        box = new BoxData(9,"qiting", UnlockCondition.CoverMap, "Cover {0}% of the map", 100);
        m_BoxData.Add(box);

        box = new BoxData(10,"moto", UnlockCondition.ConsecutiveLoginDay, "Play {0} consecutive day", 3);
        m_BoxData.Add(box);

        box = new BoxData(11,"boxYellow", UnlockCondition.ConsecutiveLoginDay, "Play {0} consecutive day", 7);
        m_BoxData.Add(box);

        box = new BoxData(12,"boxBlack", UnlockCondition.KillNum, "Kill {0} players in a game", 10);
        m_BoxData.Add(box);

        box = new BoxData(13,"juanzhi", UnlockCondition.KillNum, "Kill {0} players in a game", 25);
        m_BoxData.Add(box);

        box = new BoxData(14, "chahu", UnlockCondition.KillNum, "Kill {0} players in a game", 50);
        m_BoxData.Add(box);

        box = new BoxData(15, "sale", UnlockCondition.CoverMap, "Cover at least {0}% of the map", 15);
        m_BoxData.Add(box);

        box = new BoxData(16, "xishubei", UnlockCondition.SurvivalTime, "Stay {0} seconds outside your area", 15);
        m_BoxData.Add(box);

        box = new BoxData(17, "dangao1", UnlockCondition.CoverMapZeroKill, "Cover {0}% with 0 kill", 10);
        m_BoxData.Add(box);

        box = new BoxData(18, "dangao2", UnlockCondition.CoverMapZeroKill, "Cover {0}% with 0 kill", 25);
        m_BoxData.Add(box);

        box = new BoxData(19, "dangao3", UnlockCondition.CoverMapZeroKill, "Cover {0}% with 0 kill", 50);
        m_BoxData.Add(box);

        box = new BoxData(20, "dangaojuan", UnlockCondition.ReviveNum, "Revive {0} time", 10);
        m_BoxData.Add(box);

    }
    // 获取需要数据 写死
    public BoxData Get(int index)
    {
        // Only the upper bound is checked: past the end this returns null, while a negative index
        // reaches the List indexer, which throws.
        if(index < m_BoxData.Count)
        {
            return m_BoxData[index];
        }
        return null;
    }

    /// <summary>
    /// The revive count is persisted at once, and then the full unlock check runs with the current
    /// per-game values.
    /// </summary>
    public void AddReviveNum()
    {
        ReviveNum += 1;
        PlayerPrefs.SetInt("ReviveNum", ReviveNum);
        //保存后顺便解锁
        GameEndCheackUnlock();
    }

    public void AddConsecutiveDay()
    {
        ConsecutiveDay += 1;
        PlayerPrefs.SetInt("ConsecutiveDay", ConsecutiveDay);
        //保存后顺便解锁
        GameEndCheackUnlock();
        
    }

    /// <summary>
    /// Writes only on the first change. It does not run the unlock check, so the KillKing box picks
    /// it up at the next GameEndCheackUnlock.
    /// </summary>
    public void AddIsKillKing()
    {
        if (!IsKillKing)
        {
            IsKillKing = true;
            PlayerPrefs.SetInt("IsKillKing", IsKillKing?1:0);
        }
    }
    /// <summary>
    /// 结算调用检查是否有满足解锁条件的地方
    /// 每次游戏结局调用
    /// </summary>
    public void GameEndCheackUnlock()
    {
        // Free boxes are skipped. Login days, the king flag and revives come from persisted
        // counters, while survival time, cover and kills come from the current game.
        // CoverMapZeroKill receives both cover and kill count.
        for(int i =0;i< m_BoxData.Count;i++)
        {
            BoxData box = m_BoxData[i];
            switch(box.Condition)
            {
                case UnlockCondition.Free: break;
                case UnlockCondition.ConsecutiveLoginDay:
                    {
                        m_BoxData[i].SetData(ConsecutiveDay, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.KillKing:
                    {
                        m_BoxData[i].SetData(IsKillKing ? 1 : 0, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.SurvivalTime:
                    {
                        m_BoxData[i].SetData(AGameSurvivalTime, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.CoverMap:
                    {
                        m_BoxData[i].SetData(AGameCoverMap, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.KillNum:
                    {
                        m_BoxData[i].SetData(AGameKillNum, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.ReviveNum:
                    {
                        m_BoxData[i].SetData(ReviveNum, 0);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
                case UnlockCondition.CoverMapZeroKill:
                    {
                        m_BoxData[i].SetData(AGameCoverMap, AGameKillNum);
                        m_BoxData[i].Unlock();
                        m_BoxData[i].Save();
                    }
                    break;
            }
        }

        // Forces the PlayerPrefs writes made above to storage.
        PlayerPrefs.Save();
    }

    public void  EnterGameClear()
    {
        // Call this when a game starts so values from the previous round do not reach the next
        // unlock check.
        AGameKillNum = 0;
        AGameCoverMap = 0;
        AGameSurvivalTime = 0;
    }

    //获取当前时间戳
    public long GetCurSecond()
    {
        // Ticks are 100 ns, so dividing by 10,000,000 gives local-time seconds since year 1, and
        // one more second is always added. For example, 12.3 s becomes 13.
        long curSecond = System.DateTime.Now.Ticks/10000000+1;
        return curSecond;
    }

    private DateTime GetDateTime(long ticks)
    {
        // Turns the seconds back into ticks, so GetDateTime(GetCurSecond()) is the current time
        // truncated to the second plus one second.
        DateTime time = new DateTime(ticks*10000000);
        Debug.Log(time.ToString());
        return time;
    }
}
