/*
 * Sizes the title text to its preferred size and places two planet images symmetrically around
 * world x 0, one on each side of the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebViewTitle : MonoBehaviour
{
  [SerializeField] Text text = null;
  [SerializeField] Image leftPlanet = null;
  [SerializeField] Image rightPlanet = null;
  [SerializeField] float padding = 0.0f;

  public void SetText(string newText)
  {
    // NOTE: This scale value is magic number!
    float scale = 2;

    var generator = new TextGenerator();
    var setting = text.GetGenerationSettings(text.rectTransform.rect.size);

    float width = generator.GetPreferredWidth(newText, setting) / scale;
    float height = generator.GetPreferredHeight(newText, setting) / scale;

    text.rectTransform.sizeDelta = new Vector2(width, height);
    text.text = newText;

    // For example, a preferred width of 400 divided by scale gives 200; with padding 20, pos is
    // 120, so the planets sit at x -120 and 120.
    float pos = padding + (width * 0.5f);
    leftPlanet.rectTransform.position = new Vector3(-pos,
        leftPlanet.rectTransform.position.y,
        leftPlanet.rectTransform.position.z);
    rightPlanet.rectTransform.position = new Vector3(pos,
        rightPlanet.rectTransform.position.y,
        rightPlanet.rectTransform.position.z);
  }
}
