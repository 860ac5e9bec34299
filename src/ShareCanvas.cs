/*
 * Drives the photo card shown after a stage clear. The scene manager calls it to apply theme
 * colours and sprites, to set the monster's image and name, to lock the play-next button on the
 * last stage, and to build the zoom-in tween for the photo frame. A vertical lift for the ad
 * layout is applied unless IsSmartPassApp is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ShareCanvas : MonoBehaviour
{
    [SerializeField] private RectTransform photoFrame;

    [SerializeField] private Image photoFrameImage;
    [SerializeField] private Image homeButtonImage;

    [SerializeField] private Text monsterNameTitleText;
    [SerializeField] private Text monsterNameText;
    [SerializeField] private Text shareText;
    [SerializeField] private Image shareIcon;
    [SerializeField] private Image shareBorder;
    [SerializeField] private Text playNextText;
    [SerializeField] private Button playNextButton;
    [SerializeField] private Image playNextButtonImage;
    [SerializeField] private Image monsterImage;
    [SerializeField] private Image logoImage;

    [SerializeField] private RectTransform uiGroup;

    public void UpdateViewForTheme(UISettings.ColorTheme theme)
    {
        homeButtonImage.color = UISettings.ClearHomeButtonColor(theme);

        photoFrameImage.sprite = UISettings.ClearPhotoFrameResName(theme).LoadThisResourcePathAsSprite();

        monsterNameTitleText.color = UISettings.ClearMonsterNameTitleColor(theme);
        monsterNameText.color = UISettings.ClearMonsterNameColor(theme);

        // The share border and icon share one colour, and both text labels share the normal text
        // colour.
        shareBorder.color = UISettings.ClearShareButtonColor(theme);
        shareIcon.color = UISettings.ClearShareButtonColor(theme);
        shareText.color = UISettings.ClearNormalTextColor(theme);
        playNextText.color = UISettings.ClearNormalTextColor(theme);
        playNextButtonImage.color = UISettings.ClearPlayButtonColor(theme);

        logoImage.sprite = UISettings.ClearLogoResName(theme).LoadThisResourcePathAsSprite();
    }

    public void SetMonsterInfo(string imageResName, string monsterName)
    {
        monsterImage.sprite = imageResName.LoadThisResourcePathAsSprite();
        monsterNameText.text = monsterName;
    }

    public void SetActiveNextButton(bool isActive)
    {
        // The button and its label are separate objects, so both must be toggled.
        playNextButton.gameObject.SetActive(isActive);
        playNextText.gameObject.SetActive(isActive);
    }

    public void SwitchToLastView()
    {
        // The button stays visible but can't be clicked; its label is replaced.
        playNextText.text = "Coming Soon!";
        playNextButton.interactable = false;
    }

    /// <summary>
    /// Each call first puts the frame at five times its size at the world origin, so the tween
    /// always starts from the same pose. Over duration it shrinks to 1 and rises to y 60, plus the
    /// lift for 30 when ads are shown, both easing OutExpo, then it tilts 2 degrees in 0.1 s. The
    /// sequence is returned so the caller can nest it.
    /// </summary>
    public Sequence Animation(float duration)
    {
        photoFrame.localScale = new Vector3(5f, 5f, 1f);
        photoFrame.position = new Vector3(0f, 0f, 0f);

        var isSmartPassApp = SmartPassUtil.IsSmartPassApp();
        var additionalMoveDistance = isSmartPassApp ? 0f : AdArrangementUtil.GetTrueLiftValue(30f);
        return DOTween.Sequence()
            .Append(photoFrame.DOScale(1f, duration).SetEase(Ease.OutExpo))
            .Join(photoFrame.DOMoveY(60f + additionalMoveDistance, duration).SetEase(Ease.OutExpo))
            .Append(photoFrame.DORotate(new Vector3(0f, 0f, 2f), 0.1f).SetEase(Ease.Linear));
    }

    public void AdjustLayoutForAdIfNeeded()
    {
        if (SmartPassUtil.IsSmartPassApp())
        {
            return;
        }
        // The offset is added to the current position, so each call moves the group up again.
        uiGroup.position = uiGroup.position.OffsetBy(0, AdArrangementUtil.GetTrueLiftValue(44f), 0);
    }
}
