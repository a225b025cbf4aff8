/*
 * EndMove acts only on its first call, and only before the target is destroyed. It sets IsEnd,
 * which stops BeSlicer from counting blocks destroyed later as cuts, and sends one
 * OmitHitAddNumber for each normal block not yet sliced.
 */
using QFramework;
using UnityEngine;

/// <summary>
/// 每个目标的根物体：结束移动时，每个仍未切开的普通块算一次漏砍。
/// </summary>
public class MoveControll : MonoBehaviour
{
    /// <summary>
    /// 结束后子块被一同销毁，不再算作切开。
    /// </summary>
    public bool IsEnd { get; private set; }

    public void EndMove()
    {
        if (IsEnd)
        {
            return;
        }
        IsEnd = true;
        foreach (BeSlicer piece in GetComponentsInChildren<BeSlicer>())
        {
            if (piece.BeSliceType == BeSliceType.Normal && !piece.IsSliced)
            {
                EventManager.Send("OmitHitAddNumber");
            }
        }
    }

    private void OnDestroy()
    {
        IsEnd = true;
    }
}
