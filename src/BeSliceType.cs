using QFramework;
using UnityEngine;

/// <summary>
/// Values are implicit, so Normal is 0 and is the default for an unset field.
/// </summary>
public enum BeSliceType
{
    Normal,//普通
    Boom,//炸弹
}
