/*
 * Fills a money notification popup. showInfo compares the info key exactly, case included, against
 * five fixed strings. For a match it sets the message text, its color and the amount label. A key
 * that matches none leaves all labels unchanged.
 */
using UnityEngine;
using TeenPatti.Helpers;

public class PlayerMoneyNotificaton : MonoBehaviour
{
    public GameObject goInfo;
    public GameObject goAmmount;
    public GameObject centerImage;


	void OnEnable()
	{
	}
    // Use this for initialization
    void Start()
    {

    }


    /// <summary>
    /// Only the two diamond cases read diamond. Money goes through NumberFormatter.FormatNumber and
    /// diamonds through FormatNumberWithoutCurrency.
    /// </summary>
    public void showInfo(string info, string money, string diamond=null)
    {
        // info must not be null, because Equals is called on it.
        if (info.Equals("lost"))
        {
            goInfo.GetComponent<UILabel>().text = "You have Lost!";
            goInfo.GetComponent<UILabel>().color = Color.red;
            goAmmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(money);
        }
        else if (info.Equals("won"))
        {
            goInfo.GetComponent<UILabel>().text = "You have Won!";
            goInfo.GetComponent<UILabel>().color = Color.green;
            goAmmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(money);
        }
        else if (info.Equals("purchase"))
        {
            goInfo.GetComponent<UILabel>().text = "You have purchased chips";
            goInfo.GetComponent<UILabel>().color = Color.green;
            goAmmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(money);
        }
		else if(info.Equals("purchased Diamonds")){
			goInfo.GetComponent<UILabel>().text = "You have purchased diamonds";
			goInfo.GetComponent<UILabel>().color = Color.green;
			goAmmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumberWithoutCurrency(diamond);
		}
		else if(info.Equals("Diamond Converted")){
			
			// In this case the diamond count sits inside the message text, while the amount label
			// shows the formatted money.
			goInfo.GetComponent<UILabel>().text = "Congratulations! "+ string.Format("{0}",NumberFormatter.FormatNumberWithoutCurrency(diamond) )+ " diamonds successfully converted to chips";
			goInfo.GetComponent<UILabel>().color = Color.white;
			goAmmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(money);
		}
    }

    public void showAdminInfo(string msg)
    {
        // Only hides the info label, the amount label and the center image; no text is written
        // here.
        goInfo.SetActive(false);
        goAmmount.SetActive(false);
        centerImage.SetActive(false);
    }


}
