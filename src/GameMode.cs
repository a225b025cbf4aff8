/// <summary>
/// 普通模式（三关）与无尽模式。
/// </summary>
public enum GameMode
{
    Normal,//普通
    Endless,//无尽
}
