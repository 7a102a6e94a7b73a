/*
 * Shows coins flying from a start point to an end point and then credits the gold. Init builds the
 * coin pool once, then passes the start point, end point and amount from GameDatas to CoinAni.
 * CoinAni starts CoinAutoAni, which flips sprite frames on all coins while the object is active.
 * It then resets the coins, pops them out around the start one by one, sends each along a curve to
 * the end and adds the gold through GameFacade.
 */
using PEUtils;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinAniUi : IBaseUI {
    private List<Image> CoinSpList = new List<Image>();
    private List<Sprite> TexList = new List<Sprite>();
    /// <summary>
    /// Cleared by FirstInit so the coin pool is built only on the first Init; later Inits reuse it.
    /// </summary>
    private bool isInitList = true;

    private void FirstInit() {

        if (!isInitList) {
            return;
        }
        isInitList = false;
        UiInit();
    }

    public override void Init() {

        base.Init();
        FirstInit();
        ShowCoinAni(GameDatas.ClickGoldBtnPos, GameDatas.GoldEndPos, GameDatas.CurrentGetGoldNum);
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    public void UiInit() {

        // Pool of 12 coins: this template plus 11 clones placed under its parent at its local
        // position. Each clone is named by the pool count after adding, so "2" to "12", and every
        // coin starts transparent.
        GameObject coinItem = transform.Find("CoinRoot/0").gameObject;
        CoinSpList.Add(coinItem.GetComponent<Image>());
        for (int i = 0; i < 8; i++) {
            TexList.Add(Resources.Load<Sprite>("UI/CoinAni/jb" + i));
        }
        for (int i = 0; i < 11; i++) {
            GameObject go = Instantiate(coinItem);
            go.transform.SetParent(CoinSpList[0].transform.parent);
            go.transform.localScale = Vector3.one;
            CoinSpList.Add(go.transform.GetComponent<Image>());
            go.transform.localPosition = coinItem.transform.localPosition;
            go.name = CoinSpList.Count.ToString();
        }

        for (int i = 0; i < CoinSpList.Count; i++) {
            CoinSpList[i].color = new Color(CoinSpList[i].color.r, CoinSpList[i].color.g, CoinSpList[i].color.b, 0);
        }
    }

    public override void ShowUI() {

        base.ShowUI();
    }

    public override void HideUI() {

        base.HideUI();

    }

    /// <summary>
    /// 金币飞行动画展示
    /// </summary>
    public void ShowCoinAni(Vector3 beginpos, Vector3 endpos, int money) {
        StartCoroutine(CoinAni(beginpos, endpos, money));
    }

    /// <summary>
    ///  金币闪烁动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator CoinAutoAni() {
        while (gameObject.activeSelf) {
            // Eight frames at 0.2 s each make a 1.6 s cycle, applied to every coin at once.
            for (int i = 0; i < 8; i++) {
                for (int j = 0; j < CoinSpList.Count; j++) {
                    CoinSpList[j].sprite = TexList[i];
                }
                yield return new WaitForSeconds(0.2f);
            }

        }
    }
    /// <summary>
    /// 添加金币动画
    /// </summary>
    private IEnumerator CoinAni(Vector3 beginpos, Vector3 endpos, int money) {
        StartCoroutine(CoinAutoAni());
        for (int i = 0; i < CoinSpList.Count; i++) {
            // Scale is reset because each run ends by shrinking every coin to zero.
            CoinSpList[i].transform.localScale = Vector3.one;
            CoinSpList[i].gameObject.SetActive(true);
            CoinSpList[i].color = new Color(CoinSpList[i].color.r, CoinSpList[i].color.g, CoinSpList[i].color.b, 0);
        }
        yield return new WaitForSeconds(0.2f);//当前金币弹出来时间
        //金币弹出移动和渐显动画
        for (int i = 0; i < CoinSpList.Count; i++) {
            // One coin every 0.1 s jumps to the start and spreads up to 0.3 units away in 0.5 s
            // while fading in.
            CoinSpList[i].transform.position = beginpos;
            float randomx = Random.Range(-0.3f, 0.3f);
            float randomy = Random.Range(-0.3f, 0.3f);
            Vector3 itemendpos = new Vector3(beginpos.x + randomx, beginpos.y + randomy, beginpos.z);
            CoinSpList[i].transform.DOMove(itemendpos, 0.5f);

            // Declared inside the loop so each tween's closures drive their own coin.
            Color temColor = CoinSpList[i].color;
            temColor.a = 0;
            var tweener = DOTween.ToAlpha(() => temColor, x => temColor = x, 2f, 0.5f);
            Image coin = CoinSpList[i];
            tweener.onUpdate = () => {

                coin.color = temColor;
            };
            yield return new WaitForSeconds(0.1f);
        }
        for (int i = 0; i < CoinSpList.Count; i++) {
            float randomx = Random.Range(-0.5f, 0.5f);
            // The middle path point lies halfway between coin and end, shifted up to 0.5 in x: a
            // coin at (0,0) and an end at (4,2) give (2±0.5, 1).
            Vector3 insertCenterPos = new Vector3(randomx + (CoinSpList[i].transform.position.x + endpos.x) / 2, (endpos.y + CoinSpList[i].transform.position.y) / 2, CoinSpList[i].transform.position.z);

            Vector3[] pathlist = new Vector3[] {
            CoinSpList[i].transform.position,

            insertCenterPos,
            endpos
            };
            Sequence seq = DOTween.Sequence();
            seq.Insert(0, CoinSpList[i].transform.DOPath(pathlist, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10));
            // Inserted at 1.5 s so the coin shrinks away as its 1.5 s path ends.
            seq.Insert(1.5f, CoinSpList[i].transform.DOScale(Vector3.zero, 0.1f));
            yield return new WaitForSeconds(0.1f);//当前金币弹出来时间 
        }

        // Runs once the last coin has started flying, before it lands.
        GameFacade.Instance.AddGoldCount(money);
    }

    public override void UpdateUI() {
        base.UpdateUI();
    }
}
