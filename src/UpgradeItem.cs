/*
 * Fills the labels of one upgrade row.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpgradeItem : MonoBehaviour
{
    public Text price_label;
    public Text ToUpText;
    public Text valueText;
    public GameObject button;
    

    public void SetValue(int value, int toUp, int price)
    {
        ToUpText.text = "+" + toUp;
        // The shown value starts at 100 and grows by toUp per level: value 3 with toUp 10 gives
        // 120.
        valueText.text = (100 + (value-1)*toUp).ToString();
        price_label.text = price.ToString();
        
    }
}
