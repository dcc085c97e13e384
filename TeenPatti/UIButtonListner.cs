/*
 * Callbacks for the tuning and settings UI. Toggles, sliders and input fields write straight into
 * the batsman and ball scripts held by GameManager. The difficulty toggles set fixed difficulty
 * factors. Sliders treat their value as a percentage of each factor's maximum. Input fields parse
 * their text into shot factors, ball velocity and spin. Opening the settings or enabling manual
 * velocity copies the live values back into the fields, so edits start from the current values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonListner : MonoBehaviour
{

    public GameObject settingPanel;
    public GameObject leftHitButton;
    public GameObject rightHitButton;
    public Toggle settingToggle;


    public InputField velocityX;
    public InputField velocityY;
    public InputField velocityZ;
    public InputField spinX;

    public InputField oneShotFactor;
    public InputField twoShotFactor;
    public InputField threeShotFactor;
    public InputField goodShotFactor;
    public InputField perfectShotFactor;


    void Start()
    {

    }

    public void OnEasyChanged(bool isOn)
    {
        // A toggle turning off does nothing here, so only the toggle being turned on sets the
        // factor.
        if (isOn)
        {
            GameManager.Instance.batsmanBehaviorScript.difficultyFactor = 0.0f;
        }
    }

    public void OnMediumChanged(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.batsmanBehaviorScript.difficultyFactor = 0.012f;
        }
    }

    public void OnHardChanged(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.batsmanBehaviorScript.difficultyFactor = 0.02f;
        }
    }

    public void OnToggleCameraClicked()
    {
        // The flag is flipped first so that changeCameraView reads the new value.
        GameManager.Instance.isCurrentCameraSetToBatting = !GameManager.Instance.isCurrentCameraSetToBatting;
        GameManager.Instance.changeCameraView();
    }

    public void OnFollowCameraChanged(bool isActive)
    {
        GameManager.Instance.isFollowCameraEnabled = isActive;
    }
    

    public void OnCloseSettingPanelClicked()
    {
        // Closing changes the toggle's state instead of hiding settingPanel here.
        settingToggle.isOn = false;
    }
   
    public void OnSettingToggleChanged(bool isOn)
    {
        // spinX is refreshed both when the settings open and when they close; the shot factors are
        // refreshed only when they open.
        spinX.text = GameManager.Instance.ballBehaviorScript.angularVelocity.x.ToString();

        if (isOn)
        {
            
            oneShotFactor.text = GameManager.Instance.batsmanBehaviorScript.oneRunShotFactor.ToString();
            twoShotFactor.text = GameManager.Instance.batsmanBehaviorScript.twoRunShotFactor.ToString();
            threeShotFactor.text = GameManager.Instance.batsmanBehaviorScript.threeRunShotFactor.ToString();
            goodShotFactor.text = GameManager.Instance.batsmanBehaviorScript.goodShotFactor.ToString();
            perfectShotFactor.text = GameManager.Instance.batsmanBehaviorScript.perfectShotFactor.ToString();
        }
    }

    public void OnVeloctiyXSubmit(string value)
    {
        // float.Parse throws a FormatException on text that is not a number, such as an empty
        // field, and reads the decimal separator of the current culture. The whole Vector3 is
        // rebuilt with one component replaced.
        GameManager.Instance.ballBehaviorScript.ballVelocity = new Vector3(float.Parse(value), GameManager.Instance.ballBehaviorScript.ballVelocity.y, GameManager.Instance.ballBehaviorScript.ballVelocity.z);
    }

    public void OnVeloctiyYSubmit(string value)
    {
        GameManager.Instance.ballBehaviorScript.ballVelocity = new Vector3(GameManager.Instance.ballBehaviorScript.ballVelocity.x, float.Parse(value), GameManager.Instance.ballBehaviorScript.ballVelocity.z);
    }

    public void OnVeloctiyZSubmit(string value)
    {
        GameManager.Instance.ballBehaviorScript.ballVelocity = new Vector3(GameManager.Instance.ballBehaviorScript.ballVelocity.x, GameManager.Instance.ballBehaviorScript.ballVelocity.y, float.Parse(value));
    }

    public void OnSpinXSubmit(string value)
    {
        GameManager.Instance.ballBehaviorScript.angularVelocity = new Vector3(float.Parse(value), GameManager.Instance.ballBehaviorScript.angularVelocity.y, GameManager.Instance.ballBehaviorScript.angularVelocity.z);
    }

    public void isManualVelocityEnabled(bool isEnable)
    {
        GameManager.Instance.isManulaVelocityTest = isEnable;
        // The fields are filled only when manual mode turns on, so later submits edit the live
        // velocity.
        if (isEnable)
        {
            velocityX.text = GameManager.Instance.ballBehaviorScript.ballVelocity.x.ToString();
            velocityY.text = GameManager.Instance.ballBehaviorScript.ballVelocity.y.ToString();
            velocityZ.text = GameManager.Instance.ballBehaviorScript.ballVelocity.z.ToString();

            
        }  
    }


    public void OnTimingSliderValueChanged(float value)
    {
        // Example: a slider value of 50 with maxTimingFactor 2 gives a timingFactor of 1.
        GameManager.Instance.batsmanBehaviorScript.timingFactor = value * GameManager.Instance.batsmanBehaviorScript.maxTimingFactor / 100.0f;
    }
    public void OnPowerSliderValueChanged(float value)
    {
        GameManager.Instance.batsmanBehaviorScript.powerFactor = value * GameManager.Instance.batsmanBehaviorScript.maxPowerFactor / 100.0f;
    }

    public void OnSpeedValueChanged(float value)
    {
        GameManager.Instance.batsmanBehaviorScript.speedFactor = value * GameManager.Instance.batsmanBehaviorScript.maxSpeedFactor / 100.0f;
    }



    public void OnGoodShotBaseValueChanged(string value)
    {
        // A parse failure throws here, the same as in the velocity handlers.
        GameManager.Instance.batsmanBehaviorScript.goodShotFactor = float.Parse(value);
    }
    public void OnPerfectShotBaseValueChanged(string value)
    {
        GameManager.Instance.batsmanBehaviorScript.perfectShotFactor = float.Parse(value);
    }
    public void OnOneShotBaseValueChanged(string value)
    {
        GameManager.Instance.batsmanBehaviorScript.oneRunShotFactor = float.Parse(value);

    }
    public void OnTwoShotBaseValueChanged(string value)
    {
        GameManager.Instance.batsmanBehaviorScript.twoRunShotFactor = float.Parse(value);
    }

    public void OnThreeShotBaseValueChanged(string value)
    {
        GameManager.Instance.batsmanBehaviorScript.threeRunShotFactor = float.Parse(value);

    }

    public void OnBattingControlChanged(bool isSwipe)
    {
        // true selects swipe control; false selects the left and right buttons.
        GameManager.Instance.batsmanBehaviorScript.controlSelected = isSwipe ? BatBehavior.ControlSelection.SWIPE_CONTROL : BatBehavior.ControlSelection.LEFT_RIGHT_BUTTON;
    }
    public void LeftButtonClicked()
    {
      

    }
    public void RightButtonClicked()
    {
        

    }





}
