/*
 * Acts when a block is destroyed, not when it is cut. OnDestroy marks the block sliced, but only
 * while its parent MoveControll has not ended. A bomb then sends FaultHitAddNumber and DropBlood
 * with Blood. A normal block sends AllSliceHit and ChangeMoveTarget once no normal block under
 * that target is left unsliced.
 */
using QFramework;
using UnityEngine;

/// <summary>
/// 可被切开的块（层 "BeSlicer"）。切开后原物体被单独销毁：炸弹算误砍并扣血，
/// 目标的最后一个普通块被切开时算全部击破并换下一个目标。
/// </summary>
public class BeSlicer : MonoBehaviour
{
    public BeSliceType BeSliceType;
    /// <summary>
    /// 切面材质
    /// </summary>
    public Material DownM;
    public Material UpM;
    /// <summary>
    /// 切开炸弹时扣的血量
    /// </summary>
    public float Blood;

    public bool IsSliced { get; private set; }

    private void OnDestroy()
    {
        MoveControll target = transform.parent ? transform.parent.GetComponent<MoveControll>() : null;
        // 随目标一同销毁的不算切开
        if (!target || target.IsEnd)
        {
            return;
        }
        // Set before the scan below, so if the scan reaches this block it already counts as cut.
        IsSliced = true;
        switch (BeSliceType)
        {
            case BeSliceType.Boom:
                EventManager.Send("FaultHitAddNumber");
                EventManager.Send<float>("DropBlood", Blood);
                break;
            case BeSliceType.Normal:
                foreach (BeSlicer piece in target.GetComponentsInChildren<BeSlicer>())
                {
                    if (piece.BeSliceType == BeSliceType.Normal && !piece.IsSliced)
                    {
                        return;
                    }
                }
                EventManager.Send("AllSliceHit");
                EventManager.Send("ChangeMoveTarget");
                break;
        }
    }
}
