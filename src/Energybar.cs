/*
 * Colours one child image per energy slot, and the partial class's show and hide animate a slot
 * when its state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Energybar : MonoBehaviour
{
    private Color enableColor = new Color(1, 0.3529412f, 0.3529412f, 1f);
    private Color disableColor = new Color(0.28627452f, 0, 0, 1f);

    private bool isFirstTime = true;

    void Start()
    {

    }

    public int energy
    {
        set
        {
            // Child i is slot i, and the first value slots are enabled. The first assignment only
            // sets colours without animation. Later ones animate a slot's first child when its
            // colour actually changes. This needs MAX_ENERGY children, each with a child of its
            // own.
            for (int i = 0; i < EnergyControler.MAX_ENERGY; i++)
            {
                Image img = transform.GetChild(i).GetComponent<Image>();
                if (i < value)
                {
                    if (img.color != enableColor && !isFirstTime)
                    {
                        show(img.transform.GetChild(0));
                    }
                    img.color = enableColor;
                }
                else
                {
                    if (img.color != disableColor && !isFirstTime)
                    {
                        hide(img.transform.GetChild(0));
                    }
                    img.color = disableColor;
                }
            }
            isFirstTime = false;
        }
    }
}
