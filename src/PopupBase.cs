using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupBase : MonoBehaviour {

    [SerializeField]
    protected GameObject _mainRoot;//entire root
    [SerializeField]
    protected GameObject _mask;//this doesn't block UI interactions

    [SerializeField]
    protected float animTime = 0.6f;//how long it takes to animate Popup
    Vector3 popupNormalScale = Vector3.one;

    void Start() {
        // PopCount counts live popups. OnDestroy clamps it at zero so it never goes negative.
        GamePopupParent.PopCount++;
        Init();
    }

    private void OnDestroy()
    {
        GamePopupParent.PopCount = Mathf.Clamp(GamePopupParent.PopCount - 1, 0, int.MaxValue);
    }

    protected virtual void Init() {

    }
    public void ShowPopup() {
        //these can change based on animation sequence
        _mainRoot.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        //animate entering
        popupNormalScale = _mainRoot.transform.localScale;
        _mainRoot.transform.localScale = Vector3.zero;
        LeanTween.scale(_mainRoot, popupNormalScale, animTime)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(OnShow)
            .setIgnoreTimeScale(true);
    }

    protected virtual void OnShow() {

    }

    public void ClosePopup() {
        _mainRoot.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        // Starts the shrink from the stored open scale wherever an open tween stopped.
        _mainRoot.transform.localScale = popupNormalScale;
        // Tweens ignore time scale, so popups still animate while paused.
        LeanTween.scale(_mainRoot, Vector3.zero, animTime)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(OnClose)
            .setIgnoreTimeScale(true);
    }

    protected virtual void OnClose() {
        _mainRoot.gameObject.SetActive(false);
        _mask.gameObject.SetActive(false);
        // The hidden root gets its open scale back, so the next ShowPopup records that, not zero.
        _mainRoot.transform.localScale = popupNormalScale;
    }
}
