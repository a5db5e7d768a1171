/*
 * Test UI that builds one button under this object for each child of rotatingElements' transform,
 * labelled with the child's index and name. Clicking a button asks rotatingElements to rotate to
 * that child, using scrollAngleDeg and the immidiate flag. Each button is built in code from a
 * content-sized Text child, a Button tinted grey when pressed, an Image with the default sliced
 * sprite as the target graphic, and a LayoutElement plus a RectTransform size so that a parent
 * layout can place it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelScrollTest : MonoBehaviour
{
    public RotatingElements rotatingElements;
    public float scrollAngleDeg;
    public bool immidiate;
    public Sprite defaultButtonSprite;

    public int buttonWidth = 200;
    public int buttonHeight = 100;

    public Color textColor = Color.black;

    private Font font;

    void Start()
    {
        font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        // This local variable hides the component's own transform. The children counted here
        // belong to rotatingElements, while the buttons are parented to this.transform.
        var transform = rotatingElements.transform;
        var count = transform.childCount;

        for (int i = 0; i < count; i++)
        {
            GameObject button = CreateButton(i, buttonWidth, buttonHeight);
            button.transform.SetParent(this.transform);
            // The scale is reset to 1 because SetParent keeps the world scale by default.
            button.transform.localScale = Vector3.one;
        }
    }

    private GameObject CreateButton(int id, float minWidth, float minHeight)
    {
        GameObject buttonGo = new GameObject("Button");
        GameObject textGo = new GameObject("Text");


        Text text = textGo.AddComponent<Text>();
        // The child index is read when the button is created, so reordering the children later
        // leaves the labels and ids stale.
        text.text = "ID: " + id.ToString() + " " + rotatingElements.transform.GetChild(id).gameObject.name;
        text.color = textColor;
        text.font = font;
        textGo.transform.SetParent(buttonGo.transform);
        textGo.transform.localScale = Vector3.one;

        ContentSizeFitter fitter = textGo.AddComponent<ContentSizeFitter>();
        fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        Button button = buttonGo.AddComponent<Button>();
        button.transition = Selectable.Transition.ColorTint;
        ColorBlock block = button.colors;
        block.pressedColor = Color.grey;
        button.colors = block;
        // The lambda captures the id parameter, so each button keeps its own index.
        button.onClick.AddListener(() =>
        {
            RotateToElemnt(id);
        });

        // The Image is added after the Button, so it is set as the Button's target graphic here.
        Image image = buttonGo.AddComponent<Image>();
        button.targetGraphic = image;
        image.sprite = defaultButtonSprite;
        image.type = Image.Type.Sliced;
        image.color = Color.white;

        LayoutElement element = buttonGo.AddComponent<LayoutElement>();
        element.minWidth = minWidth;
        element.minHeight = minHeight;

        // Image, being a Graphic, requires a RectTransform, so one exists on the button by now.
        RectTransform rectTransform = buttonGo.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(minWidth, minHeight);

        return buttonGo;
    }

    public void RotateToElemnt(int elementNum)
    {
        // The valid range is 0 to childCount - 1; with 5 children, 5 logs an error and returns.
        if (elementNum < 0 || elementNum >= rotatingElements.transform.childCount)
        {
            Debug.LogError("Wrong element num");
            return;
        }

        GameObject elem = rotatingElements.transform.GetChild(elementNum).gameObject;
        rotatingElements.RotateToTargetAngle(scrollAngleDeg, elem, immidiate);
    }

}
