/*
 * Animates a collectible coin. Start waits mDelay seconds, then begins an endless half-turn spin,
 * so coins with different delays spin out of step. When the player takes the coin, PlayerEatGold
 * spawns a pooled effect and returns it after 500 ms. It also sets isToPlayer, so on each
 * following physics step the coin snaps to the player's X/Z. A one-time bounce, shrink and rise
 * sequence then destroys the coin.
 */
using PEUtils;

using UnityEngine;
using DG.Tweening;

public class GoldMono : MonoBehaviour
{
    [Range(0f, 1f)]
    public float mDelay;

    private bool isToPlayer = false;
    private bool isFly = false;

    public float mTime = 1;

    private void Start()
    {
        // mDelay is in seconds, limited to 0–1 in the Inspector. The timer takes milliseconds, so
        // 0.4 gives 400 ms.
        GameFacade.Instance.peTimer.AddTimeTask(() => { 
            RotateHalfTurn();
        }, mDelay * 1000);
    }

    private void FixedUpdate()
    {
        if (isToPlayer)
        {
            GoldToPlayer();
        }
    }
    private void RotateHalfTurn()
    {
        transform.DOLocalRotate(new Vector3(0, 180, 0), mTime).onComplete = RotateFullTurn;
    }

    private void RotateFullTurn()
    {
        transform.DOLocalRotate(new Vector3(0, 360, 0), mTime).onComplete = RotateHalfTurn;
    }

    public void PlayerEatGold()
    {
        isToPlayer = true;

        GameObject go = EffectPool.Instance.GetEffect(EffectType.Gold);
        go.transform.position = transform.position;

        GameFacade.Instance.peTimer.AddTimeTask(() =>
        {
            EffectPool.Instance.AddEffect(EffectType.Gold, go);
        }, 500);
    }

    private void GoldToPlayer()
    {
        Vector3 playerPos = GameFacade.Instance.GetPlayerPosition();
        // X and Z follow the player on every physics step, even after the flight starts. The
        // tweens drive only Y, so the coin stays over the moving player.
        transform.position = new Vector3(playerPos.x, transform.position.y, playerPos.z);
        if (isFly)
        {
            return;
        }
        // isFly starts the flight sequence only once, although GoldToPlayer keeps running until
        // the coin is destroyed.
        isFly = true;
        transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 0.7f);
        // Sequence: rise to y 0.8 over 0.3 s, drop to 0.25 over 0.2 s, then shrink the child while
        // rising to 3 over 0.2 s, then destroy.
        transform.DOMoveY(0.8f, 0.3f).onComplete = () =>
        {
            transform.DOMoveY(0.25f, 0.2f).onComplete = () =>
            {
                transform.GetChild(0).DOScale(Vector3.zero, 0.2f);
                transform.DOMoveY(3, 0.2f).onComplete = () =>
                {
                    isToPlayer = false;
                    Destroy(gameObject);
                };
            };
        };
    }
}
