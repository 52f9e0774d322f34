/*
 * Drives one silo on screen: it hands a component to its ComponentArea, picks a sprite and header
 * color from one index, and opens the parent InGameView's info panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SiloVisual : MonoBehaviour {
    public Image siloImage;

    [SerializeField]
    private ComponentArea componentArea;

    [SerializeField]
    private Sprite[] images;

    public void SetComponent(BlendingComponent comp) {
        componentArea.SetComponent(comp);
    }

    public void SetColor(int index) {
        if(siloImage) {
            // The index wraps by the sprite count, so 7 with 5 sprites gives 2, and the header
            // color uses that same wrapped index.
            siloImage.sprite = images[index % images.Length];
        }
        componentArea.SetHeaderColor(ColorPalette.GetColor(index % images.Length));
    }

    public void ShowInfo() {
        InGameView view = GetComponentInParent<InGameView>();
        if(view) {
            view.infoArea.Show(componentArea.Component.Info, GameLogic.Instance.ActiveGame.GetComponentIndex(componentArea.Component));
        }
    }
}
