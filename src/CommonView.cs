/*
 * Reserves ad space by putting the bottom shadow group's world y at the given height and giving
 * the ad rect that same height.
 */
using UnityEngine;

public class CommonView : SingletonMonoBehaviour<CommonView>
{
  [SerializeField] RectTransform bottomShadowGroup = null;
  [SerializeField] RectTransform rectForAd = null;

  public void SetHeightForAdRect(float height) {
    bottomShadowGroup.position = new Vector2(bottomShadowGroup.position.x, height);
    rectForAd.sizeDelta = new Vector2(rectForAd.sizeDelta.x, height);
  }
}
