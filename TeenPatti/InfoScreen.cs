/*
 * When shown, fills the betting and bet-locking rule texts from MainApp's BettingInfo.
 */
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using UnityEngine;

/// <summary>
/// The betting rules and the bet-locking rules the server sent with the betting stuff.
/// </summary>
public class InfoScreen : MonoBehaviour
{
    public UILabel bettingRulesHeading;
    public UILabel bettingRules;
    public UILabel lockingRulesHeading;
    public UILabel lockingRules;

    void OnEnable()
    {
        BetStuffStruct info = MainApp.m_mainApp.BettingInfo;
        // Until the server has sent the betting info, the labels keep their prefab text.
        if (info == null)
        {
            return;
        }
        bettingRulesHeading.text = info.bettingRules.heading;
        // Each rule goes on its own line.
        bettingRules.text = string.Join("\n", info.bettingRules.rules);
        lockingRulesHeading.text = info.lockingRules.heading;
        lockingRules.text = string.Join("\n", info.lockingRules.rules);
    }

    public void onContinueBetButtonClick()
    {
        // The continue button hands this screen's GameObject to the BettingController.
        BettingController.LazyInstance.onContinueButtonClick(gameObject);
    }
}
