/// <summary>
/// 运行时共享的数据：是否已启动、当前模式，以及段位名称与升段所需的最高分。
/// </summary>
public static class DataBase
{
    public static bool Login;
    public static GameMode CurrentMode = GameMode.Normal;

    /// <summary>
    /// 段位名称，按 "Grand" 存档值索引。
    /// </summary>
    public static string[] Grands = { "见习剑客", "青铜剑客", "白银剑客", "黄金剑客", "钻石剑客", "剑圣" };

    /// <summary>
    /// 相邻两个段位之间的分数线：最高分超过第 i 个值即可从第 i 段升到第 i+1 段。
    /// </summary>
    public static int[] GrandsNumber = { 5, 20, 50, 100, 200 };
}
