/*
 * Snaps a skin-list ScrollRect to one item. On drag end it rounds the content offset to the
 * nearest item index, and on the InitSkinScrollRectCenter event it jumps to the player's current
 * skin. In both cases it places the content at that index times mItemSize, stores the chosen skin
 * ID in GameDatas and broadcasts BallSkinSelect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 皮肤滑动列表居中：拖动结束吸附到最近的皮肤并选中
/// </summary>
public class ScrollRectCenter : MonoBehaviour, IEndDragHandler
{
    /// <summary>
    /// 滑动方向
    /// </summary>
    public ScrollDir mScrollDir = ScrollDir.Horizontal;
    /// <summary>
    /// 每个皮肤格子的间距
    /// </summary>
    public float mItemSize = 300f;

    private ScrollRect mScrollRect;

    void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();
        EventCenter.AddListener(EventType.InitSkinScrollRectCenter, CenterOnPlayerSkin);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector3 pos = mScrollRect.content.localPosition;
        // Horizontal content moves left as items advance, and vertical content moves up. For
        // example, x = -700 with mItemSize 300 gives 2.33, which rounds to item 2.
        float offset = mScrollDir == ScrollDir.Horizontal ? -pos.x : pos.y;
        SelectItem(Mathf.RoundToInt(offset / mItemSize));
    }

    /// <summary>
    /// 居中到玩家当前的皮肤
    /// </summary>
    private void CenterOnPlayerSkin()
    {
        // A skin ID missing from skinLockDict makes IndexOf return -1, which SelectItem clamps to
        // the first item.
        SelectItem(new List<int>(GameFacade.Instance.skinLockDict.Keys).IndexOf(GameDatas.BallSkinID));
    }

    /// <summary>
    /// 吸附到第index个皮肤，选中并广播
    /// </summary>
    private void SelectItem(int index)
    {
        // Item positions follow skinLockDict's key order, the same order CenterOnPlayerSkin
        // searches.
        List<int> skinIds = new List<int>(GameFacade.Instance.skinLockDict.Keys);
        index = Mathf.Clamp(index, 0, skinIds.Count - 1);
        Vector3 pos = mScrollRect.content.localPosition;
        if (mScrollDir == ScrollDir.Horizontal)
        {
            pos.x = -index * mItemSize;
        }
        else
        {
            pos.y = index * mItemSize;
        }
        mScrollRect.content.localPosition = pos;
        GameDatas.CurrentSelectBallSkinIndex = skinIds[index];
        EventCenter.Broadcast(EventType.BallSkinSelect);
    }
}
