/// <summary>
/// 解锁条件
/// </summary>
public enum UnlockCondition
{
    Free = 0, // 免费
    ConsecutiveLoginDay = 1, // 连续登录多少天
    KillKing = 2, // 王者击杀
    SurvivalTime = 3, // 存活时间
    CoverMap = 4, // 瓦片百分比
    KillNum = 5, // 击杀数
    ReviveNum = 6, // 复活次数
    CoverMapZeroKill = 7, // 瓦片百分比无伤击杀
}
