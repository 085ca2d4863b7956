/*
 * Moves the object 150 units up, or down for TOP, over a random 3–5 seconds, yoyoing for 40 legs.
 */
using DG.Tweening;
using UnityEngine;

public class KurcaciAnimator : MonoBehaviour {
    public PlayerSide playerSide;
    void Start() {
        int direction = playerSide == PlayerSide.TOP ? -1 : 1;
        float duration = Random.Range(3.0f, 5.0f);
        transform.DOLocalMoveY(transform.localPosition.y + 150f * direction, duration).SetEase(Ease.Linear).SetLoops(40, LoopType.Yoyo);
    }
}
