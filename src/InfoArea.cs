/*
 * Shows a panel in one of two modes: a blending component's attribute values and price, or a text
 * description of one product attribute. Component mode records the component in lastComponent and
 * routes the exit button to OnComponentClose. Attribute mode, entered by pressing a value row's
 * header, routes exit to OnAttributeClose and shows left/right buttons that cycle through the
 * product's attributes. Closing attribute mode returns to the remembered component, or hides the
 * panel if there is none. Each mode sets its texts, then waits a frame before fitting the panel's
 * height to the new content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoArea : MonoBehaviour
{
    [SerializeField]
    private GameLogic logic;
    [SerializeField]
    private ContentSizeFitter sizer;
    [SerializeField]
    private Text header;
    [SerializeField]
    private Text infoText;
    [SerializeField]
    private Button exit;

    [SerializeField]
    private ValueText AKI;
    [SerializeField]
    private ValueText RVP;
    [SerializeField]
    private ValueText Oxygen;
    [SerializeField]
    private ValueText Sulfur;
    [SerializeField]
    private ValueText price;
    [SerializeField]
    private Button leftButton;
    [SerializeField]
    private Button rightButton;

    private ComponentInfo lastComponent;
    /// <summary>
    /// Holds only the attributes the active product sets above zero, in the order AKI, RVP, Oxygen,
    /// Sulfur; attributeIndex points into it.
    /// </summary>
    private List<AttributeType> attributes = new List<AttributeType>();
    private int attributeIndex;

    private void Awake()
    {
        AKI.onHeaderPress.AddListener(OnAttributeAreaPress);
        RVP.onHeaderPress.AddListener(OnAttributeAreaPress);
        Oxygen.onHeaderPress.AddListener(OnAttributeAreaPress);
        Sulfur.onHeaderPress.AddListener(OnAttributeAreaPress);
    }

    /// <summary>
    /// For example, a product with AKI 87 and Sulfur 10 but zero RVP and Oxygen yields [AKI,
    /// Sulfur], so the arrows cycle between just those two.
    /// </summary>
    private void ReadAttributes()
    {
        attributes.Clear();
        var product = GameLogic.Instance.ActiveGame.Product;
        if (product.Info.Attributes.AntiKnockingIndex > 0f)
            attributes.Add(AttributeType.AKI);
        if (product.Info.Attributes.RVP_kpa > 0f)
            attributes.Add(AttributeType.RVPkpa);
        if (product.Info.Attributes.Oxygen > 0f)
            attributes.Add(AttributeType.Oxygen);
        if (product.Info.Attributes.Sulfur > 0f)
            attributes.Add(AttributeType.Sulfur);
    }

    private AttributeType GetAttribute()
    {
        // If no product attribute is above zero, the list is empty and this index is out of range.
        return attributes[attributeIndex];
    }

    public void NextAttribute()
    {
        ++attributeIndex;
        // Wraps forward: with two attributes, index 1 becomes 2 and resets to 0.
        if (attributeIndex >= attributes.Count)
            attributeIndex = 0;
        Show(GetAttribute(), 0);
    }

    public void PrevAttribute()
    {
        --attributeIndex;
        // Wraps backward: index 0 becomes -1 and jumps to the last entry.
        if (attributeIndex < 0)
            attributeIndex = attributes.Count - 1;
        Show(GetAttribute(), 0);
    }

    private void OnDisable()
    {
        lastComponent = null;
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
    }

    public void OnAttributeAreaPress()
    {
        ReadAttributes();
        // Always starts at the first listed attribute, whichever row header was pressed.
        attributeIndex = 0;
        Show(GetAttribute(), 0);
    }

    public void Show(AttributeType attribute, int colorId)
    {
        leftButton.gameObject.SetActive(true);
        rightButton.gameObject.SetActive(true);
        // Swaps exit to attribute closing but keeps lastComponent, so closing can return to the
        // component view.
        exit.onClick.RemoveListener(OnComponentClose);
        exit.onClick.AddListener(OnAttributeClose);
        gameObject.SetActive(true);
        // The object is activated first because a coroutine cannot start on an inactive
        // GameObject.
        StartCoroutine(UpdateAttributeInfo(attribute, colorId));
    }

    public void Show(ComponentInfo component, int colorId)
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        lastComponent = component;
        exit.onClick.AddListener(OnComponentClose);
        gameObject.SetActive(true);
        StartCoroutine(UpdateAttributes(component, colorId));
    }

    private IEnumerator UpdateAttributeInfo(AttributeType attribute, int colorId)
    {
        header.text = Localization.GetText(attribute.ToString());
        infoText.text = Localization.GetText(attribute.ToString() + "_info");
        AKI.gameObject.SetActive(false);
        RVP.gameObject.SetActive(false);
        Oxygen.gameObject.SetActive(false);
        Sulfur.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        // The fitter stays off until the end of the frame, so the new texts are laid out before
        // the height is fitted to them.
        sizer.enabled = false;
        yield return new WaitForEndOfFrame();
        sizer.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        sizer.enabled = true;
    }


    private IEnumerator UpdateAttributes(ComponentInfo component, int colorId)
    {
        BlendingProduct product = logic.ActiveGame.Product;

        header.text = component.Name;
        // The modulo keeps the palette index in 0–5; colorId 7 picks colour 1.
        header.color = ColorPalette.GetColor(colorId % 6);
        infoText.text = Localization.GetText(component.Type.ToString() + "_info");
        // A row shows only if the product sets that attribute; the component's value is printed
        // with two decimals, so 91.456 becomes "91.46".
        AKI.gameObject.SetActive(product.Info.Attributes.AntiKnockingIndex > 0.001f);
        AKI.value = component.Attributes.AntiKnockingIndex.ToString("0.00");
        AKI.UpdateText();
        RVP.gameObject.SetActive(product.Info.Attributes.RVP_kpa > 0.001f);
        RVP.value = component.Attributes.RVP_kpa.ToString("0.00");
        RVP.UpdateText();
        Oxygen.gameObject.SetActive(product.Info.Attributes.Oxygen > 0.001f);
        Oxygen.value = component.Attributes.Oxygen.ToString("0.00");
        Oxygen.UpdateText();
        Sulfur.gameObject.SetActive(product.Info.Attributes.Sulfur > 0.001f);
        Sulfur.value = component.Attributes.Sulfur.ToString("0.00");
        Sulfur.UpdateText();
        price.gameObject.SetActive(true);
        price.value = component.PricePerBbl.ToString("0.00");
        price.UpdateText();

        sizer.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        // Scaling to zero hides the panel during the frame its height is unconstrained; the scale
        // comes back only after SetLayoutVertical has applied the preferred height.
        transform.localScale = Vector3.zero;
        yield return new WaitForEndOfFrame();
        sizer.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        sizer.SetLayoutVertical();
        transform.localScale = Vector3.one;
    }

    public void OnComponentClose()
    {
        exit.onClick.RemoveListener(OnComponentClose);
        Hide();
    }

    public void OnAttributeClose()
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        exit.onClick.RemoveListener(OnAttributeClose);
        // Returns to the component view, using the component's index in the active game as the
        // header colour id.
        if (lastComponent != null)
            Show(lastComponent, GameLogic.Instance.ActiveGame.GetComponentIndex(lastComponent.Type));
        else
            Hide();
    }

    public void Hide()
    {
        // Deactivating runs OnDisable, which forgets lastComponent and hides the arrow buttons.
        gameObject.SetActive(false);
    }
}
