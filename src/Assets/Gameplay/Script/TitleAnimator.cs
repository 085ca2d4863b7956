/*
 * Bobs the object 50 units up and back, restarting each time it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class TitleAnimator : MonoBehaviour {

    void OnEnable() {
        transform.DOLocalMoveY(transform.localPosition.y + 50, 0.5f).SetEase(Ease.OutQuad).SetLoops(100, LoopType.Yoyo);
    }

}
