/*
 * In-stage HUD: the virtual joystick, the scoreboards, the booster gauge and the discus sprite.
 * HalfScreenPosition scales touch positions from screen pixels into canvas units. The stick is
 * drawn offset from the pad by the drag direction, clamped to a length of 150.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStage : MonoBehaviour
{
    public UIMyScoreBoard MyScoreBoard;
    public UIScoreBoard ScoreBoard;
    public CanvasScaler Scaler;
    public Controller Controller;
    public Image ImageController;
    public Image ImageStickController;
    public Image ImageDiscus;
    public Slider SliderBooster;

    public void ShowController(Vector2 point)
    {
        ImageController.gameObject.SetActive(true);
        ImageStickController.gameObject.SetActive(true);
        ImageController.rectTransform.anchoredPosition = HalfScreenPosition(point);
        ImageStickController.rectTransform.anchoredPosition = HalfScreenPosition(point);
    }

    public void MoveStickController(Vector2 startPoint, Vector2 direction)
    {
        direction = Vector2.ClampMagnitude(direction, 150);
        // The direction is added unscaled; only the start point is converted.
        ImageStickController.rectTransform.anchoredPosition = HalfScreenPosition(startPoint) + direction;
    }

    public void HideController()
    {
        ImageStickController.gameObject.SetActive(false);
        ImageController.gameObject.SetActive(false);
    }

    public Vector2 HalfScreenPosition(Vector2 position)
    {
        // Both axes use the height ratio. For example, a reference height of 1280 on a 1920-pixel
        // screen gives 0.667, so a touch at (960, 540) maps to (640, 360).
        float by = Scaler.referenceResolution.y / Screen.height;

        position.x = position.x * by;
        position.y = position.y * by;

        return position;
    }

    public void SetSliderBoosterGauge(float gauge)
    {
        SliderBooster.value = gauge;
    }

    public void SetDiscusSprite(string spriteName)
    {
        ImageDiscus.sprite = UIManager.Instance.SpriteAtlas.GetSprite(spriteName);
    }
}
