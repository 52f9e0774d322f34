/*
 * Fills the mission panel from a BlendingProduct: its name, each attribute's current value
 * coloured green when in spec and red when not, the price, and the target limits. An attribute's
 * value row is hidden when that attribute's target is not above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionArea : MonoBehaviour
{
	public Text productName;
	[SerializeField] private InfoArea infoArea;

	public ValueText akiValue;
	public ValueText rvpValue;
	public ValueText oxygenValue;
	public ValueText sulfurValue;
	public ValueText priceValue;

	public Text akiTarget;
	public Text rvpTarget;
	public Text oxygenTarget;
	public Text sulfurTarget;

	public void OnHeaderPress()
	{
		// Tapping the header forwards to the info area.
		this.infoArea.OnAttributeAreaPress();
	}

	public void UpdateProduct(BlendingProduct product)
	{
		this.productName.text = product.Info.Name.ToUpper();

		// Values use two decimals, e.g. 87.456 shows as 87.46.
		this.akiValue.value = product.Attributes.AntiKnockingIndex.ToString("0.00");
		this.akiValue.valueColor = product.IsValidAntiKnockingIndex() ? Color.green : Color.red;
		this.akiValue.UpdateText();

		this.rvpValue.value = product.Attributes.RVP_kpa.ToString("0.00");
		this.rvpValue.valueColor = product.IsValidRVP_kpa() ? Color.green : Color.red;
		this.rvpValue.UpdateText();

		this.oxygenValue.value = product.Attributes.Oxygen.ToString("0.00");
		this.oxygenValue.valueColor = product.IsValidOxygen() ? Color.green : Color.red;
		this.oxygenValue.UpdateText();

		this.sulfurValue.value = product.Attributes.Sulfur.ToString("0.00");
		this.sulfurValue.valueColor = product.IsValidSulfur() ? Color.green : Color.red;
		this.sulfurValue.UpdateText();

		this.priceValue.value = product.Info.PricePerBbl.ToString("0.00");
		this.priceValue.valueColor = Color.green;
		this.priceValue.UpdateText();

		// The anti-knocking target is shown as a minimum ("> ") and the other targets as maxima
		// ("< ").
		this.akiTarget.text = "> " + product.Info.Attributes.AntiKnockingIndex.ToString("0.00");
		this.rvpTarget.text = "< " + product.Info.Attributes.RVP_kpa.ToString("0.00");
		this.oxygenTarget.text = "< " + product.Info.Attributes.Oxygen.ToString("0.00");
		this.sulfurTarget.text = "< " + product.Info.Attributes.Sulfur.ToString("0.00");

		// Visibility depends on the target in product.Info, not on the current blend value.
		this.rvpValue.gameObject.SetActive(product.Info.Attributes.RVP_kpa > 0.0f);
		this.oxygenValue.gameObject.SetActive(product.Info.Attributes.Oxygen > 0.0f);
		this.sulfurValue.gameObject.SetActive(product.Info.Attributes.Sulfur > 0.0f);
		this.akiValue.gameObject.SetActive(product.Info.Attributes.AntiKnockingIndex > 0.0f);
	}
}
